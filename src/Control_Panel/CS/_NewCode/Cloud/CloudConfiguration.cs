using System;

namespace LORRIRIA.Cloud
{
    /// <summary>
    /// Serializable, so renaming or retyping fields changes what stored configurations load into.
    /// </summary>
    [Serializable]
    public sealed class CloudConfiguration
    {
        private bool _useCustomServer;
        private string _username = string.Empty;
        private string _key = string.Empty;
        private string _customServerAndPort = string.Empty;
        private bool _unlimitedUploadRetries = true;  // default to true

        #region Properties

        /// <summary>
        /// Determines whether or not this configuration can be used to talk to the Cloud
        /// </summary>
        public bool IsEnabled
        {
            // Enabled state is derived only from Key; null, empty or whitespace-only keys mean
            // disabled.
            get { return !string.IsNullOrWhiteSpace(Key); }
            set
            {
                // Setting true does nothing; enabling requires assigning a non-blank Key.
                if (!value)
                    Key = string.Empty;
            }
        }

        /// <summary>
        /// Gets/sets the Cloud username
        /// </summary>
        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        /// <summary>
        /// Gets/sets the Cloud security key
        /// </summary>
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// Determines whether or not to use a custom cloud server instead
        /// of using the default public cloud server
        /// </summary>
        public bool UseCustomServer
        {
            get { return _useCustomServer; }
            set { _useCustomServer = value; }
        }

        /// <summary>
        /// Determines the address of the custom server to use in 127.0.0.1:8080 format
        /// </summary>
        public string CustomServerAndPort
        {
            get { return _customServerAndPort; }
            set { _customServerAndPort = value; }
        }

        /// <summary>
        /// Determines whether or not cloud uploads should have unlimited retries
        /// </summary>
        public bool UnlimitedUploadRetries
        {
            get { return _unlimitedUploadRetries; }
            set { _unlimitedUploadRetries = value; }
        }

        #endregion
    }
}
