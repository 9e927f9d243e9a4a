namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// Provides access to the private label information used by the application.
    /// </summary>
    public static class PrivateLabel
    {
        private static PrivateLabelInfo info;

        /// <summary>
        /// Picks the active label when the type is first used. Every read of LabelingInformation
        /// returns this same instance.
        /// </summary>
        static PrivateLabel()
        {
            info = DrariviaPrivateLabelInfo.Instance;
        }

        /// <summary>
        /// Gets the labeling information of the active private label.
        /// </summary>
        public static PrivateLabelInfo LabelingInformation
        {
            get { return info; }
        }
    }
}
