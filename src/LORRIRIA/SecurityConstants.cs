namespace LORRIRIA
{
    /// <summary>
    /// Names of the built-in administrator account and group.
    /// </summary>
    internal static class SecurityConstants
    {
        public static readonly string Admin = ch.A(-1120512599);

        public const string AdminGroup = "Administrators";
    }
}
