/*
 * Holds a private label's cloud service settings as read-only properties set once by a
 * constructor, plus fixed icon paths that are the same for every instance. The parameterless form
 * leaves both flags false and every address null. The full form maps its inputs onto differently
 * named properties and picks the forgotten-password page by a fallback.
 */
using System;

namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// The cloud service of a private label: whether it has one, its pages and its ribbon icons.
    /// </summary>
    public class CloudPrivateLabelInfo
    {
        /// <summary>
        /// A private label without a cloud service.
        /// </summary>
        public CloudPrivateLabelInfo()
        {
        }

        public CloudPrivateLabelInfo(bool hasCloudService, bool canDownloadData, string siteUrl, string accountCreationUrl, string accountInformationUrl,
                                     string passwordResetUrl, string downloadUrl, string loginUrl, string redirectUrl, string shareWithUrl, string versionUrl,
                                     string externalUrl, string dataHandlingUrl, string dataCollectionUrl, string privacySecurityUrl, string cookiesUrl,
                                     string termsOfUseUrl, string forgotPasswordUrl, string supportUrl, Type accountDetailsView, Type loginDetailsView)
        {
            HasCloudService = hasCloudService;
            CanDownloadData = canDownloadData;
            // The properties take different names from their inputs: the site address becomes
            // LearnMoreUrl, account creation becomes SignupUrl, account information becomes
            // AccountUrl and share-with becomes SummaryUrl.
            LearnMoreUrl = siteUrl;
            SignupUrl = accountCreationUrl;
            AccountUrl = accountInformationUrl;
            SummaryUrl = shareWithUrl;
            // A null or empty forgotPasswordUrl falls back to passwordResetUrl. For example, ""
            // and "b" give "b", while "a" and "b" keep "a".
            ForgotPasswordUrl = string.IsNullOrEmpty(forgotPasswordUrl) ? passwordResetUrl : forgotPasswordUrl;
        }

        /// <summary>
        /// The private setters mean that values fixed by the constructor cannot be changed from
        /// outside the class.
        /// </summary>
        public bool HasCloudService { get; private set; }
        public bool CanDownloadData { get; private set; }
        public string LearnMoreUrl { get; private set; }
        public string SignupUrl { get; private set; }
        public string AccountUrl { get; private set; }
        public string SummaryUrl { get; private set; }
        public string ForgotPasswordUrl { get; private set; }

        /// <summary>
        /// Icon file names under the cloud images folder.
        /// </summary>
        public string AddDeviceIconPathLarge { get { return "/AddDevice32.png"; } }
        /// <summary>
        /// In each pair, the Large property returns the file with 32 in its name and the Small
        /// property the file with 16.
        /// </summary>
        public string AddDeviceIconPathSmall { get { return "/AddDevice16.png"; } }
        public string RemoveDeviceIconPathLarge { get { return "/RemoveDevice32.png"; } }
        public string RemoveDeviceIconPathSmall { get { return "/RemoveDevice16.png"; } }
        public string ViewCloudIconPathLarge { get { return "/ViewCloud32.png"; } }
        public string ViewCloudIconPathSmall { get { return "/ViewCloud16.png"; } }
        public string CloudDownloadIconPathLarge { get { return "/CloudDownload32.png"; } }
        public string CloudDownloadIconPathSmall { get { return "/CloudDownload16.png"; } }
    }
}
