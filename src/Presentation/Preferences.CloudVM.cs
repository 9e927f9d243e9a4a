/*
 * Backs the cloud preferences page by mirroring the stored cloud configuration into bindable
 * properties, offering login, logout and account web page commands, and writing edits back on
 * save. LoadSettings copies Preferences.CloudConfiguration into the properties, and SaveChanges,
 * SaveCredentials and SaveServerSettings copy them back. LogIn runs the cloud login on a worker
 * behind a cancellable progress dialog, stores the returned authentication data as Key on success,
 * and maps each failure result to a message. A subscription to the cloud manager's property events
 * keeps IsConnected and the usage text current until Dispose removes it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using C = VelleNix.DebugOut;
using LORRIRIA.Cloud;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using MTControls;
using MTControls.Helpers;
using MT.Cloud.Common;
using MT.Cloud.DB.API;

namespace LORRIRIA.PreferenceUI
{
    public class CloudVM : PrefsVM
    {
        private string _username;
        /// <summary>
        /// Starts empty rather than null, so before LoadSettings runs the LogIn predicate's
        /// blank-Key test already passes and only the username and password decide it.
        /// </summary>
        private string _key = string.Empty;
        private bool _useCustomServer;
        private string _customServerAndPort = string.Empty;
        private bool _unlimitedRetries;


        private LORRIRIA.Helper_Classes.ViewService _viewService;
        /// <summary>
        /// Supplies the password at login time and is cleared on logout, so the password is never
        /// held in a field of this class.
        /// </summary>
        private readonly ILogin _loginInfo;
        private string _deviceUsageText;
        private bool _isConnected;
        private readonly RelayCommand _logInCommand;
        private readonly RelayCommand _logOutCommand;
        private readonly RelayCommand _forgotPasswordCommand;
        private readonly RelayCommand _createAccountCommand;
        private readonly RelayCommand _viewDataCommand;
        private readonly RelayCommand _learnMoreCommand;
        private readonly RelayCommand _upgradeAccountCommand;

        /// <summary>
        /// IsConnected is seeded from the manager here and then kept in step by the event
        /// subscription, which stays attached until Dispose is called.
        /// </summary>
        public CloudVM(ViewService service, ILogin loginInfo)
        {
            _loginInfo = loginInfo;
            _viewService = service;
            IsConnected = CloudManager.Manager.IsConnected;
            CloudManager.Manager.ApiPropertyChanged += Manager_ApiPropertyChanged;

            // LogIn is enabled only when the username is non-blank, no Key is stored yet and the
            // password is non-blank. For example, username "u", Key "" and a typed password enable
            // it, and once a login stores a Key it turns off. IsNullOrWhiteSpace also covers the
            // null username before LoadSettings.
            _logInCommand = new RelayCommand(LogIn, _ => !String.IsNullOrWhiteSpace(_username) && string.IsNullOrWhiteSpace(Key) && !String.IsNullOrWhiteSpace(_loginInfo.GetPassword()));

            // LogOut is enabled when either a username or a Key is present, so a stored Key with
            // no username can still be cleared.
            _logOutCommand = new RelayCommand(LogOut, _ => !String.IsNullOrWhiteSpace(_username) || !string.IsNullOrWhiteSpace(Key));

            // The remaining commands have no predicate and only open a browser at the labelled
            // cloud address.
            _forgotPasswordCommand = new RelayCommand(_ => Helpers.OpenBrowser(PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.ForgotPasswordUrl));

            _createAccountCommand = new RelayCommand(_ => Helpers.OpenBrowser(PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.SignupUrl));

            _viewDataCommand = new RelayCommand(_ => Helpers.OpenBrowser(PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.SummaryUrl));

            _learnMoreCommand = new RelayCommand(_ => Helpers.OpenBrowser(PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.LearnMoreUrl));

            _upgradeAccountCommand = new RelayCommand(_ => Helpers.OpenBrowser(PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.AccountUrl));
        }

        #region properties

        public string DeviceUsageText
        {
            get { return _deviceUsageText; }
            set
            {
                if (Equals(_deviceUsageText, value)) return;
                _deviceUsageText = value;
                OnPropertyChanged("DeviceUsageText");
            }
        }

        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                if (Equals(_isConnected, value)) return;
                _isConnected = value;
                OnPropertyChanged("IsConnected");
            }
        }

        public RelayCommand LogInCommand
        {
            get { return _logInCommand; }
        }

        public RelayCommand LogOutCommand
        {
            get { return _logOutCommand; }
        }

        public RelayCommand ForgotPasswordCommand
        {
            get { return _forgotPasswordCommand; }
        }

        public RelayCommand CreateAccountCommand
        {
            get { return _createAccountCommand; }
        }

        public RelayCommand ViewDataCommand
        {
            get { return _viewDataCommand; }
        }

        public RelayCommand LearnMoreCommand
        {
            get { return _learnMoreCommand; }
        }

        public RelayCommand UpgradeAccountCommand
        {
            get { return _upgradeAccountCommand; }
        }

        public string Key
        {
            get { return _key; }
            // Only LoadSettings and LogOut assign the Key, so the UI cannot edit it. It changes
            // from empty to stored authentication data after a successful login.
            private set
            {
                if (Equals(_key, value)) return;
                _key = value;
                OnPropertyChanged("Key");
            }
        }

        public string Username
        {
            get { return _username; }
            set
            {
                if (Equals(_username, value)) return;
                _username = value;
                OnPropertyChanged("Username");
            }
        }

        public bool UseCustomServer
        {
            get { return _useCustomServer; }
            set
            {
                if (Equals(_useCustomServer, value)) return;
                _useCustomServer = value;
                OnPropertyChanged("UseCustomServer");
            }
        }

        public string CustomServerAndPort
        {
            get { return _customServerAndPort; }
            set
            {
                if (Equals(_customServerAndPort, value)) return;
                _customServerAndPort = value;
                OnPropertyChanged("CustomServerAndPort");
            }
        }

        public bool UnlimitedRetries
        {
            get { return _unlimitedRetries; }
            set
            {
                if (_unlimitedRetries == value) return;
                _unlimitedRetries = value;
                OnPropertyChanged("UnlimitedRetries");
            }
        }

        /// <summary>
        /// The permission is checked on every read and no change notification is raised for it, so
        /// bindings see a new value only when they read again.
        /// </summary>
        public bool UserHasPermission
        {
            get { return Secure.CurrentUserHasPermission(UserPermissions.ManageCloudOptions); }
        }

        #endregion

        #region methods

        private void Manager_ApiPropertyChanged(object sender, MT4Api.ApiPropertyChangedEventArgs e)
        {
            // Connection-state events set IsConnected directly from the new value, and
            // logger-count events rebuild the usage text. Every other property, including the two
            // named cases, re-reads the manager's own IsConnected.
            switch (e.Prop)
            {
                case MT4Api.ApiProp.ConnectionState:
                    // Any state other than Connected, such as a connecting or failed state, yields
                    // false.
                    IsConnected = (ConnectionStates) e.NewValue == ConnectionStates.Connected;
                    break;
                case MT4Api.ApiProp.MaximumAllowedVirtualLoggers:
                case MT4Api.ApiProp.LoggersClaimedByMyAccount:
                    UpdateUsageText();
                    break;
                case MT4Api.ApiProp.SessionOpen:
                case MT4Api.ApiProp.AuthenticationData:
                default:
                    IsConnected = CloudManager.Manager.IsConnected;
                    break;
            }
        }

        private void LogIn(object a)
        {
            // The password is read once on the UI thread before the worker starts, so later edits
            // do not affect this attempt.
            string password = _loginInfo.GetPassword();

            var progressDialog = new ProgressDialog(CloudRes.Connecting, true);
            progressDialog.WindowStyle = WindowStyle.None;
            progressDialog.CancelText = Resources.Cancel;
            progressDialog.IsIndeterminate = true;
            progressDialog.SupportsCancellation = true;

            // The lambda runs on the worker thread. Dialogs built inside it are created through
            // the parent's Dispatcher, while plain messages go straight to the view service.
            if (progressDialog.RunWorkerThreadShowDialog((sender, args) =>
            {
                BackgroundWorker worker = sender as BackgroundWorker;
                // A custom server with an empty address stops the attempt before any settings are
                // saved or a connection is tried.
                if ((UseCustomServer) && (String.IsNullOrWhiteSpace(CustomServerAndPort)))
                {
                    _viewService.ShowMessage(CloudRes.CustomServerFieldCannotBeEmpty, CloudRes.CustomServerFieldRequired);
                    return;
                }

                // The server choice is persisted first because UpdateServerConfig reads the saved
                // configuration, not this view model.
                SaveServerSettings(); // need to save the server before trying to connect
                CloudManager.UpdateServerConfig();
                // The callback is polled by Login. It returns true and marks the worker cancelled
                // once the user presses Cancel, which lets Login stop early.
                CloudResult result = CloudManager.Manager.Login(_username, password, () =>
                    {
                        if (worker.CancellationPending)
                        {
                            args.Cancel = true;
                            return true;
                        }
                        return false;
                    });
                if (result.IsSuccess())
                {
                    C.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(), "Login Success");
                    // AuthenticationData is saved as the key, and LoadSettings then reloads it
                    // into Key. This flips the command predicates so LogIn fails and LogOut
                    // passes, and it refreshes the usage text.
                    SaveCredentials(_username, CloudManager.Manager.AuthenticationData);
                    Secure.WriteToAuditTrail(String.Format(AuditTrailRes.LoggedIntoCloudFormat, _username));
                    LoadSettings();
                }
                else if (result == CloudResult.WrongCredentials || result == CloudResult.AuthenticationFailed ||
                         result == CloudResult.TokenInvalid || result == CloudResult.TokenExpired || result == CloudResult.NoUserToVerifyAuthKey)
                {
                    _viewService.ShowMessage(WCFRes.WrongCredentials, WCFRes.NotAuthenticated);
                    C.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(), "Credentials failed: {0}", result);
                }
                else if (result == CloudResult.CredentialValidationExpired || result == CloudResult.PasswordResetRequired)
                {
                    C.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(), "Credentials validation expired");
                    // This case and the deactivated-account case show a richer dialog. This one
                    // includes the forgot-password address and a reset button label.
                    _viewService.Parent.Dispatcher.Invoke(new Action(() =>
                    {
                        var cloudAccountMessageBox = new CloudAccountMessageBox();
                        var resetPasswordMessage = new CloudAccountMessageVM(new ViewService(cloudAccountMessageBox),
                                                                             WCFRes.NotAuthenticated,
                                                                             CloudRes.PasswordResetRequired,
                                                                             PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.ForgotPasswordUrl,
                                                                             SecurityRes.ResetPassword);
                        cloudAccountMessageBox.DataContext = resetPasswordMessage;
                        _viewService.ShowDialog(cloudAccountMessageBox);
                    }));
                }
                else if (result == CloudResult.Unverified || result == CloudResult.LoginRequired)
                {
                    C.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(), "User is not Verified");
                    _viewService.ShowMessage(CloudRes.PasswordResetNotConfirmed, WCFRes.NotAuthenticated);
                }
                else if (result == CloudResult.CredentialVerificationExpired || result == CloudResult.CredentialVerificationCodeExpired)
                {
                    C.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(), "verification key expired");
                    _viewService.ShowMessage(CloudRes.AccountNotVerified, WCFRes.NotAuthenticated);
                }
                else if (result == CloudResult.NoRemainingAcceptableLogins || result == CloudResult.NoUserToAuthenticate)
                {
                    C.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(), "Account is Deactivated");
                    _viewService.Parent.Dispatcher.Invoke(new Action(() =>
                    {
                        var cloudAccountMessageBox = new CloudAccountMessageBox();
                        var deactivatedMessage = new CloudAccountMessageVM(new ViewService(cloudAccountMessageBox),
                                                                           CloudRes.AccountDeactivated,
                                                                           CloudRes.AccountDeactivatedLogin);
                        cloudAccountMessageBox.DataContext = deactivatedMessage;
                        _viewService.ShowDialog(cloudAccountMessageBox);
                    }));
                }
                else if (result == CloudResult.UpgradeRequired)
                {
                    C.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(), "Upgrade Required");
                    _viewService.ShowMessage(CloudRes.SoftwareUpdateRequiredMessage, CloudRes.UpdateRequired);
                }
                else if (result == CloudResult.CancelledOperation)
                {
                    C.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(), "Cancelled Operation");
                    //intentionally do not show a message
                }
                else
                {
                    // The result code is appended to the generic message so unlisted failures can
                    // still be told apart.
                    _viewService.ShowMessage(CloudRes.UnableToConnectMessage.AddCloudResultCode(result), CloudRes.CannotConnect);
                    C.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(), "Login Failed {0}", result);
                }
            }) == false)
            {
                if (progressDialog.Error != null)
                {
                    // The format is filled with the CannotConnect text and the innermost exception
                    // message.
                    _viewService.ShowMessage(String.Format(CloudRes.CannotConnectManualUpload, CloudRes.CannotConnect, progressDialog.Error.GetInnerMessage()), CloudRes.CannotConnect);
                }
            }
        }

        private void LogOut(object a)
        {
            // The username is captured before the fields are cleared so the audit entry can still
            // name who logged out.
            string username = Username;
            _loginInfo.ClearPassword();
            // Clearing both values and then saving them removes the stored credentials before the
            // manager session is closed.
            Username = Key = string.Empty;
            SaveCredentials(Username, Key);
            CloudManager.Manager.Logout();
            // The audit entry is skipped when no username was set, as when only a Key was stored.
            if (!String.IsNullOrWhiteSpace(username))
            {
                Secure.WriteToAuditTrail(String.Format(AuditTrailRes.LoggedOutOfCloudFormat, username));
            }
        }

        /// <summary>
        /// Saves the retry flag, the credentials and the server settings, with each helper reading
        /// and writing Preferences.CloudConfiguration in turn.
        /// </summary>
        public override void SaveChanges()
        {
            CloudConfiguration config = Preferences.CloudConfiguration;
            config.UnlimitedUploadRetries = UnlimitedRetries;
            SaveCredentials(Username, Key);
            SaveServerSettings();
        }

        /// <summary>
        /// Reads the current configuration, replaces only the key and username, and assigns the
        /// whole object back, so the other settings keep their stored values.
        /// </summary>
        private void SaveCredentials(String username, String key)
        {
            CloudConfiguration config = Preferences.CloudConfiguration;
            config.Key = key;
            config.Username = username;
            Preferences.CloudConfiguration = config;
        }

        /// <summary>
        /// Follows the same read, modify and assign-back pattern as SaveCredentials, limited to the
        /// server fields.
        /// </summary>
        private void SaveServerSettings()
        {
            CloudConfiguration config = Preferences.CloudConfiguration;
            config.UseCustomServer = UseCustomServer;
            config.CustomServerAndPort = CustomServerAndPort;
            Preferences.CloudConfiguration = config;
        }

        /// <summary>
        /// Each property setter raises a change notification only when its value differs, so
        /// reloading unchanged settings notifies nothing except through UpdateUsageText.
        /// </summary>
        public override void LoadSettings()
        {
            CloudConfiguration config = Preferences.CloudConfiguration;
            Key = config.Key;
            Username = config.Username;
            UseCustomServer = config.UseCustomServer;
            CustomServerAndPort = config.CustomServerAndPort;
            UnlimitedRetries = config.UnlimitedUploadRetries;
            UpdateUsageText();
        }

        /// <summary>
        /// Detaches from the manager's event, so after this IsConnected and the usage text no
        /// longer follow the cloud state.
        /// </summary>
        public void Dispose()
        {
            CloudManager.Manager.ApiPropertyChanged -= Manager_ApiPropertyChanged;
        }

        /// <summary>
        /// The used count is the length of the claimed-logger list and the total is the manager's
        /// maximum converted to int. For example, 3 claimed loggers and a maximum of 10 fill the
        /// format with 3 and 10.
        /// </summary>
        private void UpdateUsageText()
        {
            int used = CloudManager.Manager.LoggersClaimedByMyAccount.Length;
            int total = Convert.ToInt32(CloudManager.Manager.MaximumAllowedLoggers);
            DeviceUsageText = String.Format(CloudRes.LoggerUsageFormat, used, total);

        }

        
        #endregion
    }

}
