/*
 * Supplies a second private-label configuration through one statically created instance, this one
 * with both cloud flags on. Most service addresses are built by combining one root name with a
 * fixed path segment, and the account and login detail types are passed to the settings as Type
 * objects. It also returns its legal notice from the compiled resources.
 */
using LORRIRIA.PrivateLabel;
using LORRIRIA.PreferenceUI;

namespace LORRIRIA.PrivateLabel
{
    public sealed class VelleNixPrivateLabelInfo : PrivateLabelInfo
    {
        private static readonly VelleNixPrivateLabelInfo instance;

        static VelleNixPrivateLabelInfo()
        {
            instance = new VelleNixPrivateLabelInfo();
        }

        public static VelleNixPrivateLabelInfo Instance
        {
            get { return instance; }
        }

        public override string ExeName
        {
            get { return "VelleNix4"; }
        }

        public override string CompanyCode
        {
            get { return "MAD"; }
        }

        /// <summary>
        /// Every Combine call takes the same root as its first argument, so changing that one value
        /// moves all the combined addresses together. Password reset and version use the root
        /// unchanged.
        /// </summary>
        protected override CloudPrivateLabelInfo GetCloudSettings()
        {
            string MTCloudUserName = "VelleNixCloud";
            string AccountCreationURL = Combine(MTCloudUserName, "Registration");
            string AccountInformationURL = Combine(MTCloudUserName, "Reports");
            string AccountPasswordResetURL = MTCloudUserName;
            string DownloadUrl = "mtcloud.vellenix.com";
            string LoginUrl = Combine(MTCloudUserName, "LogIn");
            string RedirectURL = Combine(MTCloudUserName, "PassReset");
            string ShareWithURL = Combine(MTCloudUserName, "DataSetDetails");
            string VersionUrl = MTCloudUserName;
            string ExternalURL = string.Empty;
            string DataHandlingAndTransfer = "https://digitalguardian.com/blog/what-gdpr-hipaa-ccpa-and-pci-dss-cybersecurity-compliance";
            string DataCollection = "https://www.collibra.com/us/en/blog/the-7-most-important-data-privacy-regulations";
            string PrivacySecurityURL = "https://vellenix.com/privacy-policy/";
            string CookiesURL = Combine(MTCloudUserName, "assets/docs/VelleNix_Corporate_US_Cookies_Policy.pdf");
            string ForgotPasswordURL = string.Empty;
            string TermsOfUseURL = string.Empty;
            string SupportURL = string.Empty;

            // Empty strings fill the external, terms, forgot-password and support slots. The final
            // two arguments are the detail types.
            CloudPrivateLabelInfo info = new CloudPrivateLabelInfo(true, true, MTCloudUserName, AccountCreationURL, AccountInformationURL, AccountPasswordResetURL, DownloadUrl, LoginUrl, RedirectURL, ShareWithURL, VersionUrl, ExternalURL, DataHandlingAndTransfer, DataCollection, PrivacySecurityURL, CookiesURL, TermsOfUseURL, ForgotPasswordURL, SupportURL, typeof(MTCloudAccountDetails), typeof(MTCloudLoginDetails));
            return info;
        }

        protected override string GetLegalNotice()
        {
            // The notice text lives in the generated resources class, so it is edited in the
            // resource file rather than here.
            return LORRIRIA.Properties.Resources.LegalNoticeVelleNix;
        }
    }
}
