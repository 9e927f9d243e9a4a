/*
 * Provides one shared private-label profile whose executable name and company code are fixed
 * strings; the static constructor creates the single instance that Instance returns.
 */
namespace LORRIRIA.PrivateLabel
{
    public sealed class FisherPrivateLabelInfo : PrivateLabelInfo
    {
        private static readonly FisherPrivateLabelInfo instance;

        static FisherPrivateLabelInfo() { instance = new FisherPrivateLabelInfo(); }

        public static FisherPrivateLabelInfo Instance
        {
            get { return instance; }
        }

        public override string ExeName
        {
            get { return "PioneerT.exe"; }
        }

        public override string CompanyCode
        {
            get { return "S20"; }
        }
    }
}
