/*
 * Exposes the cloud session's login state and logger counts to bindings as one shared instance.
 * Each property reads the cloud manager or the preferences live and holds no state of its own. Any
 * API property change raises PropertyChanged with an empty name, which tells WPF bindings to
 * re-read every property.
 */
using LORRIRIA.Cloud;
using MTCommon;

namespace LORRIRIA.MTCloud
{
    /// <summary>
    /// The cloud session as the login and account views of the preferences show it.
    /// </summary>
    public class MTCloudManagerUI : NotifyPropertyChangedBase
    {
        private static readonly MTCloudManagerUI instance = new MTCloudManagerUI();

        private MTCloudManagerUI()
        {
            CloudManager.Manager.ApiPropertyChanged += (sender, e) => OnPropertyChanged(string.Empty);
        }

        public static MTCloudManagerUI Instance
        {
            get { return instance; }
        }

        public string Username
        {
            get { return Preferences.CloudConfiguration.Username; }
        }

        public bool IsLoggedIn
        {
            get { return CloudManager.Manager.IsLoggedIn; }
        }

        public int LoggersClaimed
        {
            // The length of the claimed-loggers array, so this throws if that array is null.
            get { return CloudManager.Manager.LoggersClaimedByMyAccount.Length; }
        }

        public uint MaximumAllowedLoggers
        {
            get { return CloudManager.Manager.MaximumAllowedLoggers; }
        }
    }
}
