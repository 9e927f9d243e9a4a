/*
 * Builds and caches one Ribbon command for each device action and returns it through a static
 * read-only property. The actions cover several start modes, stop, download, reset, properties,
 * calibration and maintenance actions, claim, release, locate, and four cloud actions. Each getter
 * builds its command on the first read, stores it in the matching private static field, and
 * returns that same instance on every later read, so every control bound to a property shares one
 * command object. While building, some getters attach keyboard gestures, and most bind friendly
 * names, descriptions and gesture text from StringResources keys into collections on
 * LocalizationSingleton.Instance. The cloud getters also read the private-label cloud settings,
 * once, to choose the command's icon paths.
 */
using System.Linq;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using VelleNix;
using LORRIRIA.Helper_Classes;
using LORRIRIA.PrivateLabel;

namespace LORRIRIA
{
    /// <summary>
    /// Static wrapper class for all commands relating purely to device functionality
    /// </summary>
    public static class DeviceCommands
    {
        #region Variables
        /// <summary>
        /// Backing caches for the start, stop, download, reset and properties commands. Each stays
        /// null until its property is first read and is never cleared again in this class.
        /// </summary>
        private static RibbonCommand defaultStart = null;
        private static RibbonCommand customStart = null;
        private static RibbonCommand quickStart = null;
        private static RibbonCommand realtimeStart = null;
        private static RibbonCommand batchStart = null;
        private static RibbonCommand stop = null;
        private static RibbonCommand download = null;
        private static RibbonCommand reset = null;
        private static RibbonCommand properties = null;

        /// <summary>
        /// Backing caches for the calibration, firmware, serial and ownership commands. They are
        /// lazily filled the same way as the fields above.
        /// </summary>
        private static RibbonCommand applyEngineeringUnit = null;
        private static RibbonCommand lcdScreenshot = null;
        private static RibbonCommand programSerial = null;
        private static RibbonCommand updateFirmwareManual = null;
        private static RibbonCommand writePressureCoefficients = null;
        private static RibbonCommand zeroAir = null;
        private static RibbonCommand zeroCO2 = null;
        private static RibbonCommand performBatteryPassivationTest = null;
        private static RibbonCommand claim = null;
        private static RibbonCommand release = null;
        private static RibbonCommand locate = null;

        /// <summary>
        /// Backing caches for the cloud commands. Because the command is cached, the icon choice
        /// made from the private-label cloud settings at first read is kept even if those settings
        /// change later.
        /// </summary>
        private static RibbonCommand cloudAddDevice = null;
        private static RibbonCommand cloudRemoveDevice = null;
        private static RibbonCommand cloudViewData = null;
        private static RibbonCommand cloudDownloadData = null;
        #endregion

        #region RibbonCommands

        /// <summary>
        /// RibbonCommand for starting a device in default mode
        /// </summary>
        public static RibbonCommand DefaultStart
        {
            get
            {
                // This null check is the lazy-creation guard. The first read builds and configures
                // the command; every later read skips straight to the return, so the bindings
                // below run once per command.
                if (defaultStart == null)
                {
                    // The third constructor argument is left empty. The large and small start icon
                    // paths used here are shared with CustomStart.
                    defaultStart = new RibbonCommand(StringResources.DefaultStart_CommandName, typeof(Ribbon), string.Empty, StringResources.StartIconPathLarge, StringResources.StartIconPathSmall, string.Empty);
                    // Only a friendly name is bound here. Unlike the other start commands,
                    // DefaultStart gets no description, no gesture text and no key gesture.
                    defaultStart.BindLocalizedStringToObject(StringResources.DefaultStart_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                }

                // The same cached instance is returned on every read, so comparing two reads of
                // DefaultStart by reference yields true.
                return defaultStart;
            }
        }

        /// <summary>
        /// RibbonCommand for starting a device in custom mode
        /// </summary>
        public static RibbonCommand CustomStart
        {
            get
            {
                if (customStart == null)
                {
                    // Same icons as DefaultStart; only the command name resource and the bound
                    // strings tell the two start commands apart.
                    customStart = new RibbonCommand(StringResources.CustomStart_CommandName, typeof(Ribbon), string.Empty, StringResources.StartIconPathLarge, StringResources.StartIconPathSmall, string.Empty);
                    // The gesture is built from the keys D and S with the Control modifier. The
                    // other multi-key commands also use D as the first key and differ only in the
                    // second: Q for QuickStart, R for RealtimeStart, B for BatchStart and P for
                    // Stop.
                    customStart.InputGestures.Add(new MultiKeyGesture(new[] { Key.D, Key.S }, ModifierKeys.Control));
                    // Each binding pairs a resource key with one LocalizationSingleton collection.
                    // The friendly name goes to FriendlyNames, the description to
                    // CommandDescriptions and the shortcut label to InputGestureText.
                    customStart.BindLocalizedStringToObject(StringResources.CustomStart_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    customStart.BindLocalizedStringToObject(StringResources.CustomStart_Description, LocalizationSingleton.Instance.CommandDescriptions);
                    // The shortcut label is a separate resource from the gesture added above.
                    // Changing the key sequence therefore means updating both the gesture here and
                    // the text behind CustomStart_InputGestureText.
                    customStart.BindLocalizedStringToObject(StringResources.CustomStart_InputGestureText, LocalizationSingleton.Instance.InputGestureText);
                }

                return customStart;
            }
        }

        /// <summary>
        /// RibbonCommand for starting a device with quick start mode
        /// </summary>
        public static RibbonCommand QuickStart
        {
            get
            {
                if (quickStart == null)
                {
                    // QuickStart uses its own large and small icon resources rather than the
                    // shared start icons.
                    quickStart = new RibbonCommand(StringResources.QuickStart_CommandName, typeof(Ribbon), string.Empty, StringResources.QuickStartIconLarge, StringResources.QuickStartIconSmall, string.Empty);
                    // The second key, Q, is what separates this shortcut from the other D-prefixed
                    // start shortcuts. Reusing a second key already taken here would give two
                    // commands the same sequence.
                    quickStart.InputGestures.Add(new MultiKeyGesture(new[] { Key.D, Key.Q }, ModifierKeys.Control));
                    quickStart.BindLocalizedStringToObject(StringResources.QuickStart_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    quickStart.BindLocalizedStringToObject(StringResources.QuickStart_Description, LocalizationSingleton.Instance.CommandDescriptions);
                    quickStart.BindLocalizedStringToObject(StringResources.QuickStart_InputGestureText, LocalizationSingleton.Instance.InputGestureText);
                }

                return quickStart;
            }
        }

        /// <summary>
        /// RibbonCommand for starting a device in realtime mode
        /// </summary>
        public static RibbonCommand RealtimeStart
        {
            get
            {
                if (realtimeStart == null)
                {
                    // RealtimeStart has its own icon pair, and its shortcut uses R as the second
                    // key after D.
                    realtimeStart = new RibbonCommand(StringResources.RealtimeStart_CommandName, typeof(Ribbon), string.Empty, StringResources.RealtimeStartIconLarge, StringResources.RealtimeStartIconSmall, string.Empty);
                    realtimeStart.InputGestures.Add(new MultiKeyGesture(new[] { Key.D, Key.R }, ModifierKeys.Control));
                    realtimeStart.BindLocalizedStringToObject(StringResources.RealtimeStart_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    realtimeStart.BindLocalizedStringToObject(StringResources.RealtimeStart_Description, LocalizationSingleton.Instance.CommandDescriptions);
                    realtimeStart.BindLocalizedStringToObject(StringResources.RealtimeStart_InputGestureText, LocalizationSingleton.Instance.InputGestureText);
                }

                return realtimeStart;
            }
        }

        /// <summary>
        /// RibbonCommand for starting a device in batch mode
        /// </summary>
        public static RibbonCommand BatchStart
        {
            get
            {
                if (batchStart == null)
                {
                    // BatchStart follows the same pattern as the other start commands, with its
                    // own icons and B as the second key after D.
                    batchStart = new RibbonCommand(StringResources.BatchStart_CommandName, typeof(Ribbon), string.Empty, StringResources.BatchStartIconLarge, StringResources.BatchStartIconSmall, string.Empty);
                    batchStart.InputGestures.Add(new MultiKeyGesture(new[] { Key.D, Key.B }, ModifierKeys.Control));
                    batchStart.BindLocalizedStringToObject(StringResources.BatchStart_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    batchStart.BindLocalizedStringToObject(StringResources.BatchStart_Description, LocalizationSingleton.Instance.CommandDescriptions);
                    batchStart.BindLocalizedStringToObject(StringResources.BatchStart_InputGestureText, LocalizationSingleton.Instance.InputGestureText);
                }

                return batchStart;
            }
        }

        /// <summary>
        /// RibbonCommand for stopping a device
        /// </summary>
        public static RibbonCommand Stop
        {
            get
            {
                if (stop == null)
                {
                    // Stop reuses the D-prefixed shortcut scheme with P as the second key, so it
                    // sits beside the start commands in the same key family.
                    stop = new RibbonCommand(StringResources.Stop_CommandName, typeof(Ribbon), string.Empty, StringResources.StopIconPathLarge, StringResources.StopIconPathSmall, string.Empty);
                    stop.InputGestures.Add(new MultiKeyGesture(new[] { Key.D, Key.P }, ModifierKeys.Control));
                    stop.BindLocalizedStringToObject(StringResources.Stop_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    stop.BindLocalizedStringToObject(StringResources.Stop_Description, LocalizationSingleton.Instance.CommandDescriptions);
                    stop.BindLocalizedStringToObject(StringResources.Stop_InputGestureText, LocalizationSingleton.Instance.InputGestureText);
                }

                return stop;
            }
        }

        /// <summary>
        /// RibbonCommand for downloading data from a device
        /// </summary>
        public static RibbonCommand Download
        {
            get
            {
                if (download == null)
                {
                    // Download has its own icon pair.
                    download = new RibbonCommand(StringResources.Download_CommandName, typeof(Ribbon), string.Empty, StringResources.DownloadIconLarge, StringResources.DownloadIconSmall, string.Empty);
                    // Unlike the start and stop commands, Download uses a single KeyGesture,
                    // Ctrl+R, rather than a two-key MultiKeyGesture.
                    download.InputGestures.Add(new KeyGesture(Key.R, ModifierKeys.Control));
                    download.BindLocalizedStringToObject(StringResources.Download_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    download.BindLocalizedStringToObject(StringResources.Download_Description, LocalizationSingleton.Instance.CommandDescriptions);
                    download.BindLocalizedStringToObject(StringResources.Download_InputGestureText, LocalizationSingleton.Instance.InputGestureText);
                }

                return download;
            }
        }

        /// <summary>
        /// RibbonCommand for erasing a device's onboard memory
        /// </summary>
        public static RibbonCommand Reset
        {
            get
            {
                if (reset == null)
                {
                    // Reset has its own icons and binds a friendly name, a description and gesture
                    // text; no key gesture is added to it in this getter.
                    reset = new RibbonCommand(StringResources.Reset_CommandName, typeof(Ribbon), string.Empty, StringResources.ResetIconLarge, StringResources.ResetIconSmall, string.Empty);
                    reset.BindLocalizedStringToObject(StringResources.Reset_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    reset.BindLocalizedStringToObject(StringResources.Reset_Description, LocalizationSingleton.Instance.CommandDescriptions);
                    reset.BindLocalizedStringToObject(StringResources.Reset_InputGestureText, LocalizationSingleton.Instance.InputGestureText);
                }

                return reset;
            }
        }

        /// <summary>
        /// RibbonCommand for showing the properties for a device
        /// </summary>
        public static RibbonCommand Properties
        {
            get
            {
                if (properties == null)
                {
                    // Properties has its own icon pair.
                    properties = new RibbonCommand(StringResources.Properties_CommandName, typeof(Ribbon), string.Empty, StringResources.PropertiesIconLarge, StringResources.PropertiesIconSmall, string.Empty);
                    properties.InputGestures.Add(new KeyGesture(Key.I, ModifierKeys.Control));
                    properties.BindLocalizedStringToObject(StringResources.Properties_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    properties.BindLocalizedStringToObject(StringResources.Properties_Description, LocalizationSingleton.Instance.CommandDescriptions);
                    properties.BindLocalizedStringToObject(StringResources.Properties_InputGestureText, LocalizationSingleton.Instance.InputGestureText);
                }

                return properties;
            }
        }

        /// <summary>
        /// RibbonCommand for applying the engineering units for a device
        /// </summary>
        public static RibbonCommand ApplyEngineeringUnit
        {
            get
            {
                if (applyEngineeringUnit == null)
                {
                    // ApplyEngineeringUnit has its own icon pair.
                    applyEngineeringUnit = new RibbonCommand(StringResources.ApplyEngineeringUnit_CommandName, typeof(Ribbon), string.Empty, StringResources.ApplyEngineeringUnitIconPathLarge, StringResources.ApplyEngineeringUnitIconPathSmall, string.Empty);
                    // Only two strings are bound here, a friendly name and a description, and no
                    // gesture text.
                    applyEngineeringUnit.BindLocalizedStringToObject(StringResources.ApplyEngineeringUnit_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    applyEngineeringUnit.BindLocalizedStringToObject(StringResources.ApplyEngineeringUnits_Description, LocalizationSingleton.Instance.CommandDescriptions);
                }

                return applyEngineeringUnit;
            }
        }

        /// <summary>
        /// RibbonCommand for exporting the LCD screenshot for the device
        /// </summary>
        public static RibbonCommand LCDScreenshot
        {
            get
            {
                if (lcdScreenshot == null)
                {
                    // LCDScreenshot passes empty strings for both icon paths as well as for the
                    // third argument. ProgramSerial and UpdateFirmwareManual are built the same
                    // way.
                    lcdScreenshot = new RibbonCommand(StringResources.LCDScreenshot_CommandName, typeof(Ribbon), string.Empty, string.Empty, string.Empty, string.Empty);
                    // Like ApplyEngineeringUnit, this command binds only a friendly name and a
                    // description.
                    lcdScreenshot.BindLocalizedStringToObject(StringResources.LCDScreenshot_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    lcdScreenshot.BindLocalizedStringToObject(StringResources.LCDScreenshot_Description, LocalizationSingleton.Instance.CommandDescriptions);
                }

                return lcdScreenshot;
            }
        }

        /// <summary>
        /// RibbonCommand for programming a recorder's serial number
        /// </summary>
        public static RibbonCommand ProgramSerial
        {
            get
            {
                if (programSerial == null)
                {
                    programSerial = new RibbonCommand(StringResources.ProgramSerialNumber_CommandName, typeof(Ribbon), string.Empty, string.Empty, string.Empty, string.Empty);
                    // The friendly name comes from the ProgramSerialNumber_Name key, while the
                    // command name and description use the ProgramSerialNumber_ prefix.
                    programSerial.BindLocalizedStringToObject(StringResources.ProgramSerialNumber_Name, LocalizationSingleton.Instance.FriendlyNames);
                    programSerial.BindLocalizedStringToObject(StringResources.ProgramSerialNumber_Description, LocalizationSingleton.Instance.CommandDescriptions);
                }

                return programSerial;
            }
        }

        /// <summary>
        /// RibbonCommand for updating a recorder's firmware manually
        /// </summary>
        public static RibbonCommand UpdateFirmwareManual
        {
            get
            {
                if (updateFirmwareManual == null)
                {
                    updateFirmwareManual = new RibbonCommand(StringResources.UpdateFirmwareManual_CommandName, typeof(Ribbon), string.Empty, string.Empty, string.Empty, string.Empty);
                    // The friendly name and description are the only strings bound; there is no
                    // gesture or gesture text.
                    updateFirmwareManual.BindLocalizedStringToObject(StringResources.UpdateFirmwareManual_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    updateFirmwareManual.BindLocalizedStringToObject(StringResources.UpdateFirmwareManual, LocalizationSingleton.Instance.CommandDescriptions);
                }

                return updateFirmwareManual;
            }
        }

        /// <summary>
        /// RibbonCommand for writing the pressure coefficients to the device
        /// </summary>
        public static RibbonCommand WritePressureCoefficients
        {
            get
            {
                if (writePressureCoefficients == null)
                {
                    // WritePressureCoefficients, ZeroAir, ZeroCO2 and
                    // PerformBatteryPassivationTest are the only commands that pass an
                    // information-text resource as the third constructor argument. They bind no
                    // localized strings and carry no icons or gestures.
                    writePressureCoefficients = new RibbonCommand(StringResources.UpdatePressureCoefficients_CommandName, typeof(Ribbon), StringResources.UpdatePressureCoefficients_InformationText, string.Empty, string.Empty, string.Empty);
                }

                return writePressureCoefficients;
            }
        }

        /// <summary>
        /// RibbonCommand for taking an air zero
        /// </summary>
        public static RibbonCommand ZeroAir
        {
            get
            {
                if (zeroAir == null)
                {
                    // Built like WritePressureCoefficients: a command name, the information text,
                    // and empty icon paths.
                    zeroAir = new RibbonCommand(StringResources.ZeroAir_CommandName, typeof(Ribbon), StringResources.ZeroAir_InformationText, string.Empty, string.Empty, string.Empty);
                }

                return zeroAir;
            }
        }

        /// <summary>
        /// RibbonCommand for taking a CO2 zero
        /// </summary>
        public static RibbonCommand ZeroCO2
        {
            get
            {
                if (zeroCO2 == null)
                {
                    // Built the same way as ZeroAir, with its own command name and
                    // information-text resources.
                    zeroCO2 = new RibbonCommand(StringResources.ZeroCO2_CommandName, typeof(Ribbon), StringResources.ZeroCO2_InformationText, string.Empty, string.Empty, string.Empty);
                }

                return zeroCO2;
            }
        }

        /// <summary>
        /// RibbonCommand for performing a battery passivation test
        /// </summary>
        public static RibbonCommand PerformBatteryPassivationTest
        {
            get
            {
                if (performBatteryPassivationTest == null)
                {
                    // This is the last of the four information-text commands, again with empty
                    // icon paths and no bound strings.
                    performBatteryPassivationTest = new RibbonCommand(StringResources.PerformBatteryPassivationTest_CommandName, typeof(Ribbon), StringResources.PerformBatteryPassivationTest_InformationText, string.Empty, string.Empty, string.Empty);
                }

                return performBatteryPassivationTest;
            }
        }

        /// <summary>
        /// RibbonCommand for claiming a device
        /// </summary>
        public static RibbonCommand Claim
        {
            get
            {
                if (claim == null)
                {
                    // Claim, Release and Locate share one shape: their own icon pair, three bound
                    // strings and no key gesture.
                    claim = new RibbonCommand(StringResources.Claim_CommandName, typeof(Ribbon), string.Empty, StringResources.ClaimIconLarge, StringResources.ClaimIconSmall, string.Empty);
                    claim.BindLocalizedStringToObject(StringResources.Claim_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    // The description key is used exactly as it appears among the StringResources
                    // members.
                    claim.BindLocalizedStringToObject(StringResources.Claim_Descripton, LocalizationSingleton.Instance.CommandDescriptions);
                    claim.BindLocalizedStringToObject(StringResources.Claim_InputGestureText, LocalizationSingleton.Instance.InputGestureText);
                }

                return claim;
            }
        }

        /// <summary>
        /// RibbonCommand for releasing a device
        /// </summary>
        public static RibbonCommand Release
        {
            get
            {
                if (release == null)
                {
                    // Release mirrors Claim, with its own command name, icons and bound strings.
                    release = new RibbonCommand(StringResources.Release_CommandName, typeof(Ribbon), string.Empty, StringResources.ReleaseIconLarge, StringResources.ReleaseIconSmall, string.Empty);
                    release.BindLocalizedStringToObject(StringResources.Release_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    release.BindLocalizedStringToObject(StringResources.Release_Description, LocalizationSingleton.Instance.CommandDescriptions);
                    release.BindLocalizedStringToObject(StringResources.Release_InputGestureText, LocalizationSingleton.Instance.InputGestureText);
                }

                return release;
            }
        }

        /// <summary>
        /// RibbonCommand for locating a recorder
        /// </summary>
        public static RibbonCommand Locate
        {
            get
            {
                if (locate == null)
                {
                    // Locate follows the same shape as Claim and Release.
                    locate = new RibbonCommand(StringResources.Locate_CommandName, typeof(Ribbon), string.Empty, StringResources.LocateIconLarge, StringResources.LocateIconSmall, string.Empty);
                    locate.BindLocalizedStringToObject(StringResources.Locate_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    locate.BindLocalizedStringToObject(StringResources.Locate_Description, LocalizationSingleton.Instance.CommandDescriptions);
                    locate.BindLocalizedStringToObject(StringResources.Locate_InputGestureText, LocalizationSingleton.Instance.InputGestureText);
                }

                return locate;
            }
        }

        /// <summary>
        /// RibbonCommand for adding a device to a cloud service
        /// </summary>
        public static RibbonCommand CloudAddDevice
        {
            get
            {
                if (cloudAddDevice == null)
                {
                    // Both icon paths start empty. They are filled only when the cloud check below
                    // passes; otherwise the command is built with empty icon paths.
                    string imageLarge = string.Empty;
                    string imageSmall = string.Empty;

                    // The private-label cloud settings are read only here, on first access. A
                    // change to HasCloudService after this point does not alter the cached
                    // command's icons.
                    if (PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService)
                    {
                        // Every cloud icon path begins with this shared prefix, whichever private
                        // label is active.
                        string defaultPath = StringResources.CloudDefaultImagesPath;

                        // The path is plain string concatenation with no separator added. For
                        // example, a prefix "a/" and a file "b.png" give "a/b.png", but a prefix
                        // "a" would give "ab.png". The prefix or the label's file path must
                        // therefore carry the separator.
                        imageLarge = defaultPath + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.AddDeviceIconPathLarge;
                        imageSmall = defaultPath + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.AddDeviceIconPathSmall;
                    }

                    // The command is built with whatever icon paths the check produced, so with no
                    // cloud service it still exists and still gets its three bound strings.
                    cloudAddDevice = new RibbonCommand(StringResources.AddDevices_CommandName, typeof(Ribbon), string.Empty, imageLarge, imageSmall, string.Empty);
                    cloudAddDevice.BindLocalizedStringToObject(StringResources.AddDevices_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    cloudAddDevice.BindLocalizedStringToObject(StringResources.AddDevices_Description, LocalizationSingleton.Instance.CommandDescriptions);
                    cloudAddDevice.BindLocalizedStringToObject(StringResources.AddDevices_InputGestureText, LocalizationSingleton.Instance.InputGestureText);
                }

                return cloudAddDevice;
            }
        }

        /// <summary>
        /// RibbonCommand for removing a device from a cloud service
        /// </summary>
        public static RibbonCommand CloudRemoveDevice
        {
            get
            {
                if (cloudRemoveDevice == null)
                {
                    string imageLarge = string.Empty;
                    string imageSmall = string.Empty;

                    // The same HasCloudService gate as CloudAddDevice, read once on first access.
                    if (PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService)
                    {
                        string defaultPath = StringResources.CloudDefaultImagesPath;

                        // The remove icons are taken from the label's RemoveDevice paths and
                        // joined to the shared prefix in the same way.
                        imageLarge = defaultPath + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.RemoveDeviceIconPathLarge;
                        imageSmall = defaultPath + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.RemoveDeviceIconPathSmall;
                    }

                    cloudRemoveDevice = new RibbonCommand(StringResources.RemoveCloudDevices_CommandName, typeof(Ribbon), string.Empty, imageLarge, imageSmall, string.Empty);
                    cloudRemoveDevice.BindLocalizedStringToObject(StringResources.RemoveCloudDevices_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    cloudRemoveDevice.BindLocalizedStringToObject(StringResources.RemoveCloudDevices_Description, LocalizationSingleton.Instance.CommandDescriptions);
                    cloudRemoveDevice.BindLocalizedStringToObject(StringResources.RemoveCloudDevices_InputGestureText, LocalizationSingleton.Instance.InputGestureText);
                }

                return cloudRemoveDevice;
            }
        }

        /// <summary>
        /// RibbonCommand for viewing a device in a cloud service
        /// </summary>
        public static RibbonCommand CloudViewData
        {
            get
            {
                if (cloudViewData == null)
                {
                    string imageLarge = string.Empty;
                    string imageSmall = string.Empty;

                    // CloudViewData uses the same HasCloudService gate and the ViewCloud icon
                    // paths.
                    if (PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService)
                    {
                        string defaultPath = StringResources.CloudDefaultImagesPath;

                        imageLarge = defaultPath + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.ViewCloudIconPathLarge;
                        imageSmall = defaultPath + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.ViewCloudIconPathSmall;
                    }

                    cloudViewData = new RibbonCommand(StringResources.ViewCloudData_CommandName, typeof(Ribbon), string.Empty, imageLarge, imageSmall, string.Empty);
                    cloudViewData.BindLocalizedStringToObject(StringResources.ViewCloudData_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    cloudViewData.BindLocalizedStringToObject(StringResources.ViewCloudData_Description, LocalizationSingleton.Instance.CommandDescriptions);
                    cloudViewData.BindLocalizedStringToObject(StringResources.ViewCloudData_InputGestureText, LocalizationSingleton.Instance.InputGestureText);
                }

                return cloudViewData;
            }
        }

        /// <summary>
        /// RibbonCommand for downloading from a cloud service
        /// </summary>
        public static RibbonCommand CloudDownloadData
        {
            get
            {
                if (cloudDownloadData == null)
                {
                    string imageLarge = string.Empty;
                    string imageSmall = string.Empty;

                    // This getter checks CanDownloadData rather than HasCloudService. A label can
                    // therefore offer other cloud services while this command gets no icons, or
                    // the reverse.
                    if (PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.CanDownloadData)
                    {
                        string defaultPath = StringResources.CloudDefaultImagesPath;

                        // The download icon paths come from the label's CloudDownload fields,
                        // joined to the shared prefix.
                        imageLarge = defaultPath + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.CloudDownloadIconPathLarge;
                        imageSmall = defaultPath + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.CloudDownloadIconPathSmall;
                    }

                    // As with the other cloud commands, the command and its three bindings are
                    // created whatever the outcome of the flag check.
                    cloudDownloadData = new RibbonCommand(StringResources.DownloadCloud_CommandName, typeof(Ribbon), string.Empty, imageLarge, imageSmall, string.Empty);
                    cloudDownloadData.BindLocalizedStringToObject(StringResources.DownloadCloud_FriendlyName, LocalizationSingleton.Instance.FriendlyNames);
                    cloudDownloadData.BindLocalizedStringToObject(StringResources.DownloadCloud_Description, LocalizationSingleton.Instance.CommandDescriptions);
                    cloudDownloadData.BindLocalizedStringToObject(StringResources.DownloadCloud_InputGestureText, LocalizationSingleton.Instance.InputGestureText);
                }

                return cloudDownloadData;
            }
        }
        #endregion

    }
}
