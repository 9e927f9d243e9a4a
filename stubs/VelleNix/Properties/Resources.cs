// Stand-in for the maker's VelleNix device SDK: the SDK's own strings.
namespace VelleNix.Properties
{
    public static class Resources
    {
        public static string Downloading { get { return "Downloading"; } }
        public static string DownloadingNumFormat { get { return "Downloading {0}%"; } }
        public static string Uploading { get { return "Uploading"; } }
        public static string SendEmailSuccess { get { return "The e-mail was sent."; } }
        public static string SendEmailSuccessDetails { get { return "The e-mail was sent to {0}."; } }
        public static string SendEmailFailed { get { return "The e-mail could not be sent."; } }
        public static string SendEmailOutlookNotPresent { get { return "No e-mail program is installed."; } }
        public static string SupportLORRIRIATechSupport { get { return "Technical Support"; } }
    }

    public static class UnitsRes
    {
        public static string RelativeHumidityDesc { get { return "Relative Humidity"; } }
    }

    public static class DeviceRes
    {
        public static string TempDesc { get { return "Temperature Data Logger"; } }
        public static string RHTempDesc { get { return "Humidity and Temperature Data Logger"; } }
    }
}
