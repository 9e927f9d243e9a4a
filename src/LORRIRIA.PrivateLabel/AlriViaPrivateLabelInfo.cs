namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// The private label for AlriVia
    /// </summary>
    public sealed class AlriViaPrivateLabelInfo : PrivateLabelInfo
    {
        private static readonly AlriViaPrivateLabelInfo instance;

        /// <summary>
        /// The static constructor creates the one instance on first use of the class. No labeling
        /// dictionaries are populated here, so only what the base class supplies applies.
        /// </summary>
        static AlriViaPrivateLabelInfo()
        {
            instance = new AlriViaPrivateLabelInfo();
        }

        /// <summary>
        /// Gets the instance of the singleton class.
        /// </summary>
        public static AlriViaPrivateLabelInfo Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// The exe name for this private label.
        /// </summary>
        public override string ExeName
        {
            get
            {
                return "VelleNix4 AlriVia";
            }
        }

        /// <summary>
        /// Gets the company code associated with this private label.
        /// </summary>
        public override string CompanyCode
        {
            get
            {
                // This string is returned exactly as written.
                return "-0";
            }
        }
    }
}
