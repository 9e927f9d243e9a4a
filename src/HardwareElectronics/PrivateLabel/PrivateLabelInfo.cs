namespace LORRIRIA.PrivateLabel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Media;
    using MTCommon.Extensions;
    using Device = VelleNix.Device;
    using DeviceModel = VelleNix.Device.DeviceModel;

    /// <summary>
    /// This class is used to hold all the specific items that can be updated per Private Label.
    /// You can extend this class if you need to include additional private label specific
    /// items that are not included in this class here.
    /// </summary>
    public abstract class PrivateLabelInfo
    {
        /// <summary>
        /// Starts empty so that DefaultAssembly resolves the name on first read.
        /// </summary>
        private string assemblyName = string.Empty;

        private string companyName;

        private Address companyAddress;

        private string phone;

        private string tollFreePhone;

        private string fax;

        private string email;

        private string websiteURL;

        /// <summary>
        /// VID and PID default to the shared resource values unless a derived label sets its own.
        /// </summary>
        private string _vid = Properties.Resources.VendorId;

        private string _pid = Properties.Resources.ProductId;

        private string _cloudServiceUri = string.Empty;

        private string _cloudWebUrl = string.Empty;

        private string _cloudSignupUrl = string.Empty;

        private string _cloudForgotPasswordUrl = string.Empty;

        private string _cloudSummaryUrl = string.Empty;

        private CloudPrivateLabelInfo cloudInfo;

        private string softwareTitle;

        private string legalNotice = string.Empty;

        private string directoryRelativePath;

        /// <summary>
        /// These path defaults stay in effect unless a derived label replaces them through the
        /// protected setters.
        /// </summary>
        private string helpFilePath = @"VelleNix Software\MT_Help\MTHELP.CHM";

        private string splashResourcePath = @"LORRIRIA.Container.Images.ML_Splash.gif";

        private string logoPath = @"pack://application:,,,/LORRIRIA.Container;component/Images/ML_Logo.png";

        private string iconPath = @"pack://application:,,,/LORRIRIA.Container;component/ml_icon.ico";

        private bool _hasCloudService;

        private bool canImportMtb;

        private bool supportUnlabeledDevices;

        private ReadOnlyCollection<DeviceModel> supportedDevices;

        private object logoSource; // typed object so that the label loads where the imaging assemblies are missing

        private object iconSource;

        private Dictionary<DeviceModel, DeviceLabelingInfo> deviceLabels;

        private Dictionary<DeviceModel, string> deviceDefaultLabels;

        private Dictionary<string, string> interfaceLabels;

        /// <summary>
        /// Initializes the cloud settings, device labeling and interface labels of the private label.
        /// </summary>
        protected PrivateLabelInfo()
        {
            // These calls reach virtual overrides before any derived constructor body has run.
            // Overrides must therefore not depend on state a derived constructor sets. Device
            // labeling is filled here, but SupportedDevices is built only on first access. A
            // derived constructor can still set SupportUnlabeledDevices before that first access.
            this.CloudInfo = this.GetCloudSettings();
            this.InitializeDeviceLabeling();
            this.InitializeInterfaceLabels();
        }

        /// <summary>
        /// Public abstract property that holds the main exe name (without file extension)
        /// used for searching the windows registry for being installed or not.
        /// This must be overridden in derived classes.
        /// </summary>
        public abstract string ExeName { get; }

        /// <summary>
        /// Public abstract property that holds the company code for this Private Label.
        /// </summary>
        public abstract string CompanyCode { get; }

        /// <summary>
        /// Gets or sets the company name for this private label.
        /// </summary>
        public string CompanyName
        {
            get { return this.companyName; }
            protected set { this.companyName = value; }
        }

        /// <summary>
        /// Gets or sets the Address for this private label.
        /// </summary>
        public Address CompanyAddress
        {
            get { return this.companyAddress; }
            protected set { this.companyAddress = value; }
        }

        /// <summary>
        /// Gets or sets the company phone number for this private label.
        /// </summary>
        public string Phone
        {
            get { return this.phone; }
            protected set { this.phone = value; }
        }

        /// <summary>
        /// Gets or sets the company toll free phone number for this private label.
        /// </summary>
        public string TollFreePhone
        {
            get { return this.tollFreePhone; }
            protected set { this.tollFreePhone = value; }
        }

        /// <summary>
        /// Gets or sets the company fax  number for this private label.
        /// </summary>
        public string Fax
        {
            get { return this.fax; }
            protected set { this.fax = value; }
        }

        /// <summary>
        /// Gets or sets the company email for this private label.
        /// </summary>
        public string Email
        {
            get { return this.email; }
            protected set { this.email = value; }
        }

        /// <summary>
        /// Gets or sets the company's website URL for this private label.
        /// </summary>
        public string WebsiteURL
        {
            get { return this.websiteURL; }
            protected set { this.websiteURL = value; }
        }

        /// <summary>
        /// Gets a value indicating whether a company phone number has been provided for this private label.
        /// </summary>
        public bool HasPhone
        {
            // A value made only of whitespace counts as not provided. The same rule applies to the
            // other Has* properties.
            get { return !string.IsNullOrWhiteSpace(this.Phone); }
        }

        /// <summary>
        /// Gets a value indicating whether a company toll free phone number has been provided for this private label.
        /// </summary>
        public bool HasTollFreePhone
        {
            get { return !string.IsNullOrWhiteSpace(this.TollFreePhone); }
        }

        /// <summary>
        /// Gets a value indicating whether a company fax number has been provided for this private label.
        /// </summary>
        public bool HasFax
        {
            get { return !string.IsNullOrWhiteSpace(this.Fax); }
        }

        /// <summary>
        /// Gets a value indicating whether a company email has been provided for this private label.
        /// </summary>
        public bool HasEmail
        {
            get { return !string.IsNullOrWhiteSpace(this.Email); }
        }

        /// <summary>
        /// Gets a value indicating whether a company website has been provided for this private label.
        /// </summary>
        public bool HasWebsiteURL
        {
            get { return !string.IsNullOrWhiteSpace(this.WebsiteURL); }
        }        

        /// <summary>
        /// Gets or sets the USB VendorId for this private label. This is used for
        /// detecting VelleNix USB devices.
        /// </summary>
        public string VID
        {
            get { return this._vid; }
            protected set { this._vid = value; }
        }

        /// <summary>
        /// Gets or sets the USB Product ID for this private label. This is used 
        /// for detecting VelleNix USB devices.
        /// </summary>
        public string PID
        {
            get { return this._pid; }
            protected set { this._pid = value; }
        }

        /// <summary>
        /// Gets or sets the Cloud Service info for this private label.
        /// </summary>
        public CloudPrivateLabelInfo CloudInfo
        {
            get { return this.cloudInfo; }
            // Set only by the base constructor, from the GetCloudSettings override.
            private set { this.cloudInfo = value; }
        }

        /// <summary>
        /// Gets or sets the software title for this private label. This is what is displayed on the title bar, etc.
        /// </summary>
        public string SoftwareTitle
        {
            get { return this.softwareTitle; }
            protected set { this.softwareTitle = value; }
        }

        /// <summary>
        /// Gets or sets the alternate directory path to be created in User's Public directory.
        /// </summary>
        public string DirectoryRelativePath
        {
            get { return this.directoryRelativePath; }
            protected set { this.directoryRelativePath = value; }
        }

        /// <summary>
        /// Gets or sets the Help File name for the private label application.
        /// </summary>
        public string HelpFileName
        {
            get { return this.helpFilePath; }
            protected set { this.helpFilePath = value; }
        }

        /// <summary>
        /// Gets or sets the SplashScreen resource path for this private label.
        /// </summary>
        public string SplashScreenResourcePath
        {
            get { return this.splashResourcePath; }
            protected set { this.splashResourcePath = value; }
        }

        /// <summary>
        /// Gets or sets the pack uri for the executable logo. This path is primarily used to display the logo in the application.
        /// </summary>
        public string LogoSourcePath
        {
            get { return this.logoPath; }
            protected set { this.logoPath = value; }
        }

        /// <summary>
        /// Gets or sets the pack uri for the executable icon. This icon is primarily used to display an executable icon in the taskbar and windows explorer.
        /// </summary>
        public string IconSourcePath
        {
            get { return this.iconPath; }
            protected set { this.iconPath = value; }
        }

        /// <summary>
        /// Gets the legal notice for the private label.
        /// </summary>
        public string LegalNotice
        {
            get
            {
                // The notice is cached after the first read. If GetLegalNotice returns null or
                // empty, it is called again on every access.
                if (string.IsNullOrEmpty(this.legalNotice))
                {
                    this.legalNotice = this.GetLegalNotice();
                }

                return this.legalNotice;
            }
        }

        /// <summary>
        /// Gets the default assembly name to search when custom code attributes are set to default assembly.
        /// This property returns the name of the assembly that contains this class.
        /// </summary>
        public string DefaultAssembly
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.assemblyName))
                {
                    this.assemblyName = typeof(PrivateLabelInfo).Assembly.GetName().Name;
                }

                return this.assemblyName;
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the Private Label supports MTB file importing.
        /// </summary>
        public bool CanImportMtb
        {
            get { return this.canImportMtb; }
            protected set { this.canImportMtb = value; }
        }

        /// <summary>
        /// Returns the full list of supported devices by a private label.
        /// This is the complete list of known devices if unlabeled devices are allowed;
        /// otherwise it will only return the list of private labeled devices.
        /// </summary>
        internal ReadOnlyCollection<DeviceModel> SupportedDevices
        {
            get
            {
                // Built once, from the value of SupportUnlabeledDevices at first access. Changing
                // that flag later leaves this list as it was.
                if (this.supportedDevices == null)
                {
                    this.InitializeSupportedDevices();
                }

                return this.supportedDevices;
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not unlabeled devices are supported.
        /// </summary>
        public bool SupportUnlabeledDevices
        {
            get { return this.supportUnlabeledDevices; }
            protected set { this.supportUnlabeledDevices = value; }
        }

        /// <summary>
        /// Gets the ImageSource for the logo.
        /// </summary>
        public ImageSource LogoSource
        {
            get
            {
                // GetImageSource can yield null, because it uses an "as" conversion. A null result
                // is not cached, so the conversion is retried on the next read and null is
                // returned.
                if (this.logoSource == null)
                {
                    this.logoSource = this.GetLogoSource();
                }

                return (ImageSource)this.logoSource;
            }
        }

        /// <summary>
        /// Gets the ImageSource for the icon.
        /// </summary>
        public ImageSource IconSource
        {
            get
            {
                if (this.iconSource == null)
                {
                    this.iconSource = this.GetIconSource();
                }

                return (ImageSource)this.iconSource;
            }
        }

        /// <summary>
        /// This method is used to return an instance of CloudPrivateLabelInfo.
        /// </summary>
        /// <returns>
        /// <see cref="CloudPrivateLabelInfo"/>
        /// </returns>
        protected virtual CloudPrivateLabelInfo GetCloudSettings()
        {
            // Override this to supply label-specific cloud settings. It runs during base
            // construction, before any derived constructor body.
            return new CloudPrivateLabelInfo();
        }

        /// <summary>
        /// Returns a valid image source from a path
        /// </summary>
        /// <param name="path">The path of the image</param>
        /// <returns>The image source</returns>
        protected ImageSource GetImageSource(string path)
        {
            var converter = new ImageSourceConverter();
            // Formatting with "{0}" turns a null path into an empty string before conversion. Pack
            // URIs such as the logo and icon defaults are resolved by ImageSourceConverter.
            return converter.ConvertFromString(string.Format("{0}", path)) as ImageSource;
        }

        /// <summary>
        /// Returns the the logo image source for the application.
        /// </summary>
        /// <returns>The logo image source</returns>
        protected ImageSource GetLogoSource()
        {
            return GetImageSource(this.logoPath);
        }

        /// <summary>
        /// Returns the icon image for the application.
        /// </summary>
        /// <returns>The icon image source</returns>
        protected ImageSource GetIconSource()
        {
            return GetImageSource(this.iconPath);
        }

        /// <summary>
        /// Used to get the interface hardware name label for user specific interfaces.
        /// </summary>
        /// <param name="interfaceHardwareName">The original interface hardware name</param>
        /// <returns>The new interface hardware name label</returns>
        public string GetInterfaceLabel(string interfaceHardwareName)
        {
            string name;
            // A null name makes the dictionary lookup throw. A missing or empty mapping falls back
            // to the given name, so "Orion" becomes "CyviVik SpectorCheck" under that label, while
            // any unmapped name comes back as is.
            this.interfaceLabels.TryGetValue(interfaceHardwareName, out name);
            return string.IsNullOrEmpty(name) ? interfaceHardwareName : name;
        }

        private void InitializeInterfaceLabels()
        {
            this.interfaceLabels = new Dictionary<string, string>();
            this.PopulateInterfaceLabels(this.interfaceLabels);
        }

        /// <summary>
        /// Gets a listing of interface label information that can be derived from this private label.
        /// </summary>
        /// <param name="labels">The interface label listing.</param>
        protected virtual void PopulateInterfaceLabels(IDictionary labels)
        {
        }

        /// <summary>
        /// This method is used to apply labeling to the device based on its hardware revision or device biography data.
        /// <param name="device">The device to label</param>
        /// <returns>
        /// true if device has been labeled and can be loaded.
        /// false if device can not be associated to a private label at all.
        /// </returns>
        /// </summary>
        public bool ApplyDeviceLabeling(Device device)
        {
            DeviceLabelingInfo model;
            // A model with a labeling entry is decided by its delegate. Any other model is
            // accepted only when SupportUnlabeledDevices is true.
            this.deviceLabels.TryGetValue(device.ModelInformation.Model, out model);

            if (model != null)
            {
                return model.Label(device);
            }

            return this.SupportUnlabeledDevices;
        }

        /// <summary>
        /// This method is used to get a full list of devices supporte by a private label. 
        /// A dictionary containing the DeviceModel and the default name for it is returned if the list has not been initialized.
        /// If the list has been initialized a cloned copy of the default devices is returned.
        /// </summary>
        /// <returns>A list containing the DeviceModel and default name</returns>
        public Dictionary<DeviceModel, string> GetSupportedDevicesList()
        {
            // The list is built once and cached. Entries are sorted by display name before being
            // stored.
            if (this.deviceDefaultLabels == null)
            {
                Dictionary<DeviceModel, string> defaultDevices = new Dictionary<DeviceModel, string>();

                string name = string.Empty;
                foreach (DeviceModel model in this.SupportedDevices)
                {
                    switch (model)
                    {
                        // These two models never appear in this list, even when they are
                        // supported.
                        case DeviceModel.VelleNix3106:
                        case DeviceModel.VelleNix3101A:
                            continue;
                        default:
                            name = this.GetDefaultDeviceName(model);
                            // Models without a name are dropped; GetDefaultDeviceName returns
                            // empty for unsupported ones. The ContainsKey check keeps Add from
                            // throwing if a model repeats, for example when enum members share a
                            // value.
                            if (!string.IsNullOrEmpty(name) && !defaultDevices.ContainsKey(model))
                            {
                                defaultDevices.Add(model, name);
                            }

                            break;
                    }
                }

                // OrderBy on strings uses the default string comparer, which is culture-sensitive.
                this.deviceDefaultLabels = defaultDevices.OrderBy(a => a.Value).ToDictionary(a => a.Key, a => a.Value);
            }

            // Callers get a copy, so changing the returned dictionary never alters the cache.
            return new Dictionary<DeviceModel, string>(this.deviceDefaultLabels);
        }

        private void InitializeSupportedDevices()
        {
            List<DeviceModel> devices = new List<DeviceModel>();
            this.PopulateSupportedDevices(devices);
            this.supportedDevices = new ReadOnlyCollection<DeviceModel>(devices);
        }

        /// <summary>
        /// Populates the list of devices supported by the private label.
        /// </summary>
        /// <param name="devices">The list to be populated with the supported device models.</param>
        private void PopulateSupportedDevices(IList devices)
        {
            // With unlabeled support, every DeviceModel enum value is listed, including 3106 and
            // 3101A. Otherwise only models that have a labeling entry are listed.
            if (this.SupportUnlabeledDevices)
            {
                foreach (DeviceModel model in Enum.GetValues(typeof(DeviceModel)).Cast<DeviceModel>())
                {
                    devices.Add(model);
                }
            }
            else
            {
                foreach (DeviceModel key in this.deviceLabels.Keys)
                {
                    devices.Add(key);
                }
            }
        }

        /// <summary>
        /// This must run before ApplyDeviceLabeling, GetDefaultDeviceName or SupportedDevices reads
        /// deviceLabels.
        /// </summary>
        private void InitializeDeviceLabeling()
        {
            // Populate the label method delegate
            this.deviceLabels = new Dictionary<DeviceModel, DeviceLabelingInfo>();
            this.PopulateDeviceLabeling(this.deviceLabels);
        }

        /// <summary>
        /// Initializes the Device Labeling mappings for a private label.
        /// This is used during loading of a device to detect the hardware revision or
        /// device bio information to determine the default device type and description.
        /// </summary>
        /// <param name="labels">Dictionary to be populated with labeling delegates.</param>
        protected virtual void PopulateDeviceLabeling(IDictionary labels)
        {
        }

        /// <summary>
        /// Gets the default device name for a device model.
        /// </summary>
        /// <param name="model">DeviceModel</param>
        /// <returns>String device name</returns>
        internal string GetDefaultDeviceName(DeviceModel model)
        {
            // An unsupported model yields an empty name, which GetSupportedDevicesList then leaves
            // out.
            if (!this.SupportedDevices.Contains(model))
            {
                return string.Empty;
            }

            DeviceLabelingInfo deviceInfo;
            this.deviceLabels.TryGetValue(model, out deviceInfo);

            // A labeled model uses the DefaultName of its labeling entry. For example,
            // VelleNix2501 under the CyviVik label gives "CyviVik PDNIC". An unlabeled model falls
            // back to the enum description.
            return deviceInfo == null ? model.GetDescription() : deviceInfo.DefaultName;
        }

        /// <summary>
        /// Called when loading the legal notice text. This should be overridden in
        /// derived classes and return the legal notice to be displayed.
        /// </summary>
        protected virtual string GetLegalNotice()
        {
            return Properties.Resources.LegalNoticeGeneric;
        }

        /// <summary>
        /// Combines a baseUrl with a relativePath
        /// </summary>
        /// <param name="baseUrl">The base url to use</param>
        /// <param name="relativePath">The relative path to combine with</param>
        /// <returns>The new url combined</returns>
        protected string Combine(string baseUrl, string relativePath)
        {
            // Only leading and trailing '/' or '\' are trimmed, and inner separators are kept. For
            // example, Combine("base/", "\\a/b") gives "base/a/b". An empty relativePath leaves a
            // trailing slash, as in "base/". A null argument throws when Trim is called.
            return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", baseUrl.Trim(new[] { '/', '\\' }), relativePath.Trim(new[] { '/', '\\' }));
        }
    }
}
