namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// The hardware names of the interfaces that private labels may rename.
    /// </summary>
    public static class PrivateLabeling
    {
        /// <summary>The wireless (RF) translator that connects the wireless loggers.</summary>
        public const string RFCTranslator = "RFC1000";
    }
}
