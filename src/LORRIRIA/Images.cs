namespace LORRIRIA
{
    /// <summary>
    /// Where the program's images are.
    /// </summary>
    internal static class Images
    {
        /// <summary>
        /// The pack URI of an image file in the program's Images folder.
        /// </summary>
        public const string AssemblyStringFormat = "pack://application:,,,/LORRIRIA;component/Images/{0}";
    }
}
