/*
 * Edits the interop service settings: service name, user name, HTTP port and scheme, the HTTP,
 * named-pipe and master switches, and a key. It also derives the HTTP and named-pipe addresses
 * shown to the user. Each setter ignores unchanged values and raises PropertyChanged, and
 * ServiceName, HTTPPort and UseHTTPS also rebuild the addresses they feed. LoadSettings fills the
 * properties from Settings.Default and decrypts the stored password into Key. SaveChanges writes
 * them back with Key encrypted, and the two derived addresses are not stored.
 */
using System;
using System.Security.Cryptography;
using VelleNix;
using LORRIRIA.Properties;

namespace LORRIRIA.PreferenceUI
{
    public class InteropVM : PrefsVM
    {
        #region Private Fields

        private string _ServiceName;
        private string _UserName;
        private int _HTTPPort;
        private bool _UseHTTPS;
        private bool _EnableHTTP;
        private bool _EnableNamedPipes;
        private bool _EnableMaster;
        private string _Key;
        private string _HTTPAddress;
        private string _NamedPipeAddress;

        #endregion

        #region Public Properties

        public string ServiceName
        {
            get { return _ServiceName; }
            set
            {
                if (value == _ServiceName) return;

                _ServiceName = value;
                OnPropertyChanged("ServiceName");
                // A service name appears in both addresses, so both are rebuilt; port and scheme
                // affect only the HTTP one.
                UpdateNamedPipeAddress();
                UpdateHTTPAddress();
            }
        }

        public string UserName
        {
            get { return _UserName; }
            set
            {
                if (value == _UserName) return;

                _UserName = value;
                OnPropertyChanged("UserName");
            }
        }

        public int HTTPPort
        {
            get { return _HTTPPort; }
            set
            {
                if (value == _HTTPPort) return;

                _HTTPPort = value;
                OnPropertyChanged("HTTPPort");
                UpdateHTTPAddress();
            }
        }

        public bool UseHTTPS
        {
            get { return _UseHTTPS; }
            set
            {
                if (value == _UseHTTPS) return;

                _UseHTTPS = value;
                OnPropertyChanged("UseHTTPS");
                UpdateHTTPAddress();
            }
        }

        public bool EnableHTTP
        {
            get { return _EnableHTTP; }
            set
            {
                if (value == _EnableHTTP) return;

                _EnableHTTP = value;
                OnPropertyChanged("EnableHTTP");
            }
        }

        public bool EnableNamedPipes
        {
            get { return _EnableNamedPipes; }
            set
            {
                if (value == _EnableNamedPipes) return;

                _EnableNamedPipes = value;
                OnPropertyChanged("EnableNamedPipes");
            }
        }

        public bool EnableMaster
        {
            get { return _EnableMaster; }
            set
            {
                if (value == _EnableMaster) return;

                _EnableMaster = value;
                OnPropertyChanged("EnableMaster");
            }
        }
        public string Key
        {
            get { return _Key; }
            set
            {
                if (value == _Key) return;

                _Key = value;
                OnPropertyChanged("Key");
            }
        }


        private void UpdateHTTPAddress()
        {
            string addressFormat = "http{0}://{3}:{1}/{2}";
            string securePrefix = string.Empty;
            if (UseHTTPS)
            {
                securePrefix = "s";
            }

            // InteropHostName is read only at call time, so a different host name appears in
            // HTTPAddress only after ServiceName, HTTPPort or UseHTTPS next changes.
            HTTPAddress = string.Format(addressFormat, securePrefix, HTTPPort, ServiceName, Settings.Default.InteropHostName);
        }

        private void UpdateNamedPipeAddress()
        {
            NamedPipeAddress = string.Format("net.pipe://localhost/{0}", ServiceName);
        }

        public string HTTPAddress
        {
            get { return _HTTPAddress; }
            set
            {
                if (value == _HTTPAddress) return;

                _HTTPAddress = value;
                OnPropertyChanged("HTTPAddress");
            }
        }

        public string NamedPipeAddress
        {
            get { return _NamedPipeAddress; }
            set
            {
                if (value == _NamedPipeAddress) return;

                _NamedPipeAddress = value;
                OnPropertyChanged("NamedPipeAddress");
            }
        }

        #endregion

        public override void SaveChanges()
        {
            Settings settings = Settings.Default;

            settings.InteropServiceName = ServiceName;
            settings.InteropUserName = UserName;
            settings.InteropHTTPPort = HTTPPort;
            settings.InteropUseHTTPS = UseHTTPS;
            settings.InteropEnableHTTP = EnableHTTP;
            settings.InteropEnableNamedPipes = EnableNamedPipes;
            settings.InteropEnableMaster = EnableMaster;
            // Key is stored only in the form returned by Extensions.Encrypt, and LoadSettings
            // reverses it with Extensions.Decrypt.
            settings.InteropPassword = Extensions.Encrypt(Key);
        }

        public override void LoadSettings()
        {
            Settings settings = Settings.Default;

            // Each assignment goes through the property setter, so the addresses are rebuilt as
            // ServiceName, HTTPPort and UseHTTPS are loaded in turn and end up reflecting all
            // three.
            ServiceName = Settings.Default.InteropServiceName;
            UserName = Settings.Default.InteropUserName;
            HTTPPort = Settings.Default.InteropHTTPPort;
            UseHTTPS = Settings.Default.InteropUseHTTPS;
            EnableHTTP = Settings.Default.InteropEnableHTTP;
            EnableNamedPipes = Settings.Default.InteropEnableNamedPipes;
            EnableMaster = Settings.Default.InteropEnableMaster;
            try
            {
                Key = Extensions.Decrypt(Settings.Default.InteropPassword);
            }
            catch (Exception e)
            {
                // Exceptions that Utils.IsCriticalException judges critical propagate; any other
                // decryption failure leaves Key empty, and the other settings stay loaded.
                if (Utils.IsCriticalException(e))
                    throw;
                Key = string.Empty;
            }
        }
    }
}
