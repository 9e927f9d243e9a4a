/*
 * Edits the settings of one or more devices through a WPF dialog whose bindings target a clone of
 * the first device, so the real devices change only when settings are written. A second clone
 * serves as the baseline; HasChangedFromReference compares the two and also records three flags
 * that CopyClonedSettingsToDevice reads when it merges edits into a copy of each real device.
 * ApplySettings runs the checks, password prompts and reset confirmation, then writes in one of
 * two ways: through a progress dialog that runs WriteSettings in parallel over all devices, or,
 * for one wireless board family, by starting asynchronous writes. The four trigger setpoints are
 * kept in order by slider handlers guarded by validatingTrigger. Calibration, password, template,
 * engineering-unit and print actions work on the first real device or on all of them.
 */
using ActiproSoftware.Windows.Controls.Editors;
using VelleNix;
using VelleNix.Configuration;
using VelleNix.Units;
using LORRIRIA.Printing.DeviceProperties;
using LORRIRIA.Security;
using LORRIRIA.Wizards;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using VelleNix.Channels;
using VelleNix.Definitions;
using MTCommon;
using LORRIRIA.ExtensionMethods;
using MTCommon.Extensions;
using MTControls;
using MTControls.Dialogs;
using LORRIRIA.Cloud;
using Extensions = VelleNix.Extensions;
using Size = System.Windows.Size;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for DevicePropertiesDialog.xaml
    /// </summary>
    public partial class DevicePropertiesDialog : Window
    {
        /// <summary>
        /// Working copy that receives every edit and is exposed through Device. It is replaced by a
        /// fresh clone of currentDevices[0] after calibration or a calibration-date write, and by a
        /// clone of the selected template's device.
        /// </summary>
        private Device cloneDevice;

        /// <summary>
        /// Real devices being edited. Element 0 is cloned by the constructor and is the only target
        /// of calibration, password and calibration-date actions, so the array needs at least one
        /// entry.
        /// </summary>
        private Device[] currentDevices;

        /// <summary>
        /// Baseline for change detection: a clone of cloneDevice taken in the constructor and again
        /// in RefreshDevice after each successful write, calibration or ID-only change. Selecting a
        /// template replaces cloneDevice but not this field, so the template's values count as
        /// changes to apply.
        /// </summary>
        private Device referenceDevice;

        private List<string> changes = new List<string>();

        /// <summary>
        /// Set by HasChangedFromReference and read by CopyClonedSettingsToDevice, so it is only as
        /// fresh as the last change check (made from btnOK_Click and ApplyCommand_CanExecute).
        /// </summary>
        private bool triggerEdgeChanged;

        /// <summary>
        /// Same lifecycle as triggerEdgeChanged: true when the engineering-unit Enabled status
        /// differs from the baseline.
        /// </summary>
        private bool engUnitStatusChanged;

        /// <summary>
        /// Same lifecycle as triggerEdgeChanged: true when the chosen engineering unit differs from
        /// the baseline's first engineering-unit channel.
        /// </summary>
        private bool engUnitChanged;

        /// <summary>
        /// True when the dialog only collects settings. In this mode Apply is hidden, btnOK_Click
        /// never calls ApplySettings, and the COM-connection and IsMine checks are waived for
        /// editability.
        /// </summary>
        private bool _passiveApplySettings;

        /// <summary>
        /// Set by ApplySettings when a wireless channel change forced the asynchronous write path.
        /// ApplyCommand_Executed then clears it and closes the dialog.
        /// </summary>
        private bool _wroteBoardWChannel;

        /// <summary>
        /// Set after the ID-only shortcut in ApplySettings. btnOK_Click tests it before calling
        /// ApplySettings, and HasChangedFromReference clears it whenever it finds a change.
        /// </summary>
        private bool _justWroteID;

        /// <summary>
        /// One entry per channel that supports engineering units. Each entry holds the choices for
        /// a unit combo box and the selected index, and LoadEngineeringUnits rebuilds the
        /// collection.
        /// </summary>
        private ObservableCollection<ChannelUnitPair> channelUnits = new ObservableCollection<ChannelUnitPair>();

        public ObservableCollection<ChannelUnitPair> ChannelUnits
        {
            get { return channelUnits; }
        }

        /// <summary>
        /// Only this first entry is read when comparing or applying units.
        /// AssignEngineeringUnitToClone then gives its choice to every engineering-unit channel.
        /// Returns null when no channel has engineering units.
        /// </summary>
        public ChannelUnitPair SingleChannelUnit
        {
            get { return channelUnits.FirstOrDefault(); }
        }

        /// <summary>
        /// True when more than one device is passed in. It hides the diagnostics tab and switches
        /// ApplySettings to the multi-device disconnect message.
        /// </summary>
        public static readonly DependencyProperty MultipleDevicesProperty = DependencyProperty.Register("MultipleDevices", typeof(bool), typeof(Window), new UIPropertyMetadata(false));

        public bool MultipleDevices
        {
            get { return (bool) GetValue(MultipleDevicesProperty); }
            private set { SetValue(MultipleDevicesProperty, (bool) value); }
        }

        /// <summary>
        /// General editing gate, computed once in the constructor. It also gates the Apply command
        /// and decides whether OK writes the chosen engineering unit into the clone.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(Window), new UIPropertyMetadata(false));

        public bool IsEditable
        {
            get { return (bool) GetValue(IsEditableProperty); }
            private set { SetValue(IsEditableProperty, (bool) value); }
        }

        /// <summary>
        /// Unlike IsEditable, this stays true while devices are armed, running or reading in real
        /// time, because only permission and connection or ownership are checked.
        /// </summary>
        public static readonly DependencyProperty IsDeviceIdEditableProperty = DependencyProperty.Register("IsDeviceIdEditable", typeof(bool), typeof(Window), new UIPropertyMetadata(false));

        public bool IsDeviceIdEditable
        {
            get { return (bool) GetValue(IsDeviceIdEditableProperty); }
            set { SetValue(IsDeviceIdEditableProperty, (bool) value); }
        }

        /// <summary>
        /// MiWiDevice instances skip the idle requirement for alarms; every other device must be
        /// neither armed, running nor reading in real time.
        /// </summary>
        public static readonly DependencyProperty AreAlarmsEditableProperty = DependencyProperty.Register("AreAlarmsEditable", typeof(bool), typeof(Window), new UIPropertyMetadata(false));

        public bool AreAlarmsEditable
        {
            get { return (bool) GetValue(AreAlarmsEditableProperty); }
            set { SetValue(AreAlarmsEditableProperty, (bool) value); }
        }

        /// <summary>
        /// True only if every device reported a COM connection when the dialog opened; nothing in
        /// this class recomputes it later.
        /// </summary>
        public static readonly DependencyProperty IsConnectedProperty = DependencyProperty.Register("IsConnected", typeof(bool), typeof(Window), new UIPropertyMetadata(false));

        public bool IsConnected
        {
            get { return (bool) GetValue(IsConnectedProperty); }
            private set { SetValue(IsConnectedProperty, (bool) value); }
        }

        /// <summary>
        /// Templates returned by DeviceTemplate.GetTemplates for the clone. LoadTemplates refills
        /// it and the template combo box selects from it.
        /// </summary>
        public static readonly DependencyProperty TemplatesProperty = DependencyProperty.Register("Templates",
            typeof(ObservableCollection<DevTemplate>), typeof(Window), new UIPropertyMetadata(null));

        public ObservableCollection<DevTemplate> Templates
        {
            get { return (ObservableCollection<DevTemplate>)GetValue(TemplatesProperty); }
            private set { SetValue(TemplatesProperty, (ObservableCollection<DevTemplate>)value); }
        }

        /// <summary>
        /// First channel of the clone that has a trigger, or null. Its sensor range bounds all four
        /// setpoint handlers below.
        /// </summary>
        public static readonly DependencyProperty TriggerChannelProperty = DependencyProperty.Register("TriggerChannel", typeof(Channel), typeof(Window), new UIPropertyMetadata(null));

        public Channel TriggerChannel
        {
            get { return (Channel) GetValue(TriggerChannelProperty); }
            set { SetValue(TriggerChannelProperty, (Channel) value); }
        }

        /// <summary>
        /// Registered default is true, but the constructor always overwrites it from the
        /// CalibrateDevice permission.
        /// </summary>
        public static readonly DependencyProperty CanCalibrateProperty = DependencyProperty.Register("CanCalibrate", typeof(bool), typeof(Window), new PropertyMetadata(true));

        public bool CanCalibrate
        {
            get { return (bool) GetValue(CanCalibrateProperty); }
            set { SetValue(CanCalibrateProperty, (bool) value); }
        }

        /// <summary>
        /// Created after InitializeComponent; it runs ManageEngineeringUnits, which reloads the
        /// unit lists.
        /// </summary>
        private readonly MTControls.Helpers.RelayCommand manageEngineeringUnitsCommand;

        public Device Device
        {
            get { return cloneDevice; }
        }

        public MTControls.Helpers.RelayCommand ManageEngineeringUnitsCommand
        {
            get { return manageEngineeringUnitsCommand; }
        }

        /// <summary>
        /// Editability follows one pattern: the user needs ModifyDeviceSettings, and unless
        /// passiveApplySettings is true every device must be COM-connected and IsMine. The three
        /// editability flags differ only in how strictly they require idle devices.
        /// </summary>
        public DevicePropertiesDialog(Device[] devices, bool passiveApplySettings)
        {
            _passiveApplySettings = passiveApplySettings;
            currentDevices = devices;
            // Only the first device supplies the displayed values. With several devices, its
            // edited settings are merged into a copy of each device when writing.
            cloneDevice = currentDevices[0].Clone();
            referenceDevice = cloneDevice.Clone();

            // A single device leaves MultipleDevices at its registered default of false.
            if (devices.Length > 1)
            {
                MultipleDevices = true;
            }

            IsDeviceIdEditable = Secure.CurrentUserHasPermission(UserPermissions.ModifyDeviceSettings)
                && (passiveApplySettings || devices.All(a => a.COMConnected && a.IsMine()));

            // MiWiDevice instances skip the armed, running and real-time reading checks here.
            // IsEditable below requires every device to be idle.
            AreAlarmsEditable = Secure.CurrentUserHasPermission(UserPermissions.ModifyDeviceSettings) && devices.All(a => (passiveApplySettings || (a.COMConnected && a.IsMine())) && (a is MiWiDevice || (!a.IsArmed && !a.IsRunning && !a.IsRealtimeReading)));

            IsEditable = Secure.CurrentUserHasPermission(UserPermissions.ModifyDeviceSettings)
                && devices.All(a => ((passiveApplySettings || (a.COMConnected && a.IsMine())) && !a.IsArmed && !a.IsRunning && !a.IsRealtimeReading));

            CanCalibrate = Secure.CurrentUserHasPermission(UserPermissions.CalibrateDevice);

            IsConnected = devices.All(a => a.COMConnected);

            Templates = new ObservableCollection<DevTemplate>();

            TriggerChannel = cloneDevice.Channels.FirstOrDefault(a => a.HasTrigger);

            InitializeComponent();

            // The diagnostics tab is shown only for a single device and only while tech-support
            // mode is enabled.
            if (!MultipleDevices && Helpers.IsTechSupportModeEnabled)
            {
                tiDiagnostics.Visibility = Visibility.Visible;
            }

            // Passive mode hides Apply. With several devices it also disables the ID box.
            if (passiveApplySettings)
            {
                btnApply.Visibility = Visibility.Collapsed;

                if (currentDevices.Length > 1)
                {
                    txtID.IsEnabled = false;
                }
            }

            manageEngineeringUnitsCommand = new MTControls.Helpers.RelayCommand(ManageEngineeringUnits);

            // Bindings target the clone, never the real devices.
            DataContext = cloneDevice;
        }

        /// <summary>
        /// Runs once the XAML elements exist, which the sliders, radio buttons and unit lists set
        /// up here rely on. Slider ranges are set before the mode radio is checked.
        /// </summary>
        private void dlg_Initialized(object sender, EventArgs e)
        {
            LoadTemplates();

            if (cloneDevice.Features.TriggerFeatures.HasTrigger)
            {
                InitializeSliderRanges();

                // TwoPoint checks the two-point radio. Any other stored mode, Single included,
                // checks the window radio.
                if (cloneDevice.TriggerSettings.Status.TriggerMode == TriggerMode.TwoPoint)
                {
                    rbTwoPointMode.IsChecked = true;
                }
                else
                {
                    rbWindowMode.IsChecked = true;
                }
            }

            if (cloneDevice.Features.HasEngineeringUnits)
            {
                LoadEngineeringUnits();
            }
        }

        /// <summary>
        /// Warns only for a mixed selection. If all devices or none are running, no message
        /// appears.
        /// </summary>
        private void dlg_ContentRendered(object sender, EventArgs e)
        {
            var numberOfRunningDevices = currentDevices.Count(a => a.IsRunning);

            if (numberOfRunningDevices > 0 && numberOfRunningDevices < currentDevices.Length)
            {
                MessageBox.Show(
                    Properties.Resources.OneOrMoreRunningCannotChangeProperties,
                    Properties.Resources.CannotChangeProperties,
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Clears first, so repeated calls such as the one after saving a new template do not
        /// duplicate entries. A null result leaves the list empty.
        /// </summary>
        private void LoadTemplates()
        {
            Templates.Clear();
            DevTemplate[] devTemplates = DeviceTemplate.GetTemplates(cloneDevice);

            if (devTemplates != null)
            {
                foreach (var temp in devTemplates)
                {
                    Templates.Add(temp);
                }
            }
        }

        /// <summary>
        /// Only TriggerAlarm devices get computed slider ranges. The three trigger sliders share
        /// one minimum, maximum and tick, derived from channel 0's sensor range and converted to
        /// the user's preferred unit.
        /// </summary>
        private void InitializeSliderRanges()
        {
            if (cloneDevice.Features.TriggerFeatures.TriggerType == Device.DeviceTriggerType.TriggerAlarm)
            {
                // A TriggerAlarm device is taken to be a PRTrans1000, and only its channel 0 is
                // used.
                var device = cloneDevice as PRTrans1000;
                var channel = device.Channels[0];
                var unit = UnitConverter.GetPreferenceUnit(channel, false, false);
                // oneStep is this fraction of the sensor maximum, and two steps are added below
                // the minimum and above the maximum. Example with a range of 0 to 100: oneStep is
                // 0.9765625, minimum is -1.953125 and maximum is 101.953125, before
                // RoundTriggerSetting adjusts both.
                double buffer = 0.009765625; //Defines how big of a buffer we put around the sensor range before and after it.
                double oneStep = buffer * channel.SensorRange.Maximum;
                double minimum = channel.SensorRange.Minimum - 2 * oneStep;
                double maximum = channel.SensorRange.Maximum + 2 * oneStep;

                minimum = device.RoundTriggerSetting(minimum);
                maximum = device.RoundTriggerSetting(maximum);

                // Whole steps across the widened range. With the numbers above and no change from
                // rounding, 103.90625 / 0.9765625 = 106.4 truncates to 106, so each tick is about
                // 0.980 sensor units.
                int iterations = (int)((maximum - minimum) / oneStep);
                // Limits are computed in sensor units and then converted, so all three sliders
                // show the preferred unit on one scale.
                slTrigger.Minimum = slTriggerTPStart.Minimum = slTriggerTPStop.Minimum = channel.SensorUnit.Convert(minimum, unit);
                slTrigger.Maximum = slTriggerTPStart.Maximum = slTriggerTPStop.Maximum = channel.SensorUnit.Convert(maximum, unit);
                slTrigger.TickFrequency = slTriggerTPStart.TickFrequency = slTriggerTPStop.TickFrequency = channel.SensorUnit.Convert((maximum - minimum) / iterations, unit);
            }
        }

        /// <summary>
        /// Each list starts with a localized default placeholder at index 0, followed by the
        /// preference units whose reference unit type matches the channel's display unit type. If
        /// IsSimilar matches the channel's current unit, that entry is selected. Otherwise the unit
        /// is appended and selected, so a unit stored on the device but missing from preferences
        /// still appears. A null unit, or one with a blank description or label, leaves index 0.
        /// </summary>
        private void LoadEngineeringUnits()
        {
            channelUnits.Clear();
            ChannelUnitPair entry;
            var engineeringUnits = Preferences.EngineeringUnits;
            bool foundUnit = false;
            foreach (var channel in cloneDevice.Channels.Where(a => a.HasEngineeringUnits))
            {
                foundUnit = false;
                entry = new ChannelUnitPair() { Channel = channel, Index = 0 };
                entry.Units = new List<object>();
                entry.Units.Add(Properties.Resources.DefaultBrackets);
                // Cast to object because the same list also holds the placeholder string.
                entry.Units.AddRange(engineeringUnits.Where(a => a.ReferenceUnit.Type == channel.DisplayUnit.Type).Cast<object>());

                var engU = channel.EngineeringUnit;
                if (engU != null && !string.IsNullOrWhiteSpace(engU.ShortDescription) && !string.IsNullOrWhiteSpace(engU.Label))
                {
                    // Starts at 1 to skip the placeholder, which is not an EngineeringUnit.
                    for (int i = 1; i < entry.Units.Count; i++)
                    {
                        if ((entry.Units[i] as EngineeringUnit).IsSimilar(engU, false))
                        {
                            entry.Index = i;
                            foundUnit = true;
                            break;
                        }
                    }

                    // Reached only when no preference unit is similar. The appended entry becomes
                    // the last index, for example 3 when the placeholder and two preference units
                    // come before it.
                    if (!foundUnit)
                    {
                        entry.Units.Add(engU);
                        entry.Index = entry.Units.Count - 1;
                    }
                }

                channelUnits.Add(entry);
            }
        }

        /// <summary>
        /// Checks run in order: calibration must be required, the user needs CalibrateDevice
        /// permission, and the first device's password must be entered if one is set. Only
        /// currentDevices[0] is calibrated, even when several devices were passed.
        /// </summary>
        private void btnCalibrate_Click(object sender, RoutedEventArgs e)
        {
            if (!cloneDevice.Features.RequiresCalibration)
            {
                MessageBox.Show(Properties.Resources.CalibrationNotRequired);
                return;
            }
            if (!Secure.CurrentUserHasPermission(UserPermissions.CalibrateDevice))
            {
                MessageBox.Show(Properties.SecurityRes.NoPermissionCalibrate);
                return;
            }
            if (!PromptPassword(currentDevices[0], this))
            {
                return;
            }

            // Advanced mode makes the reset step optional in the wizard.
            bool isAdvanced = (Application.Current.MainWindow as MainWindow).IsAdvancedModeEnabled;

            // Holding exactly Alt and Shift while clicking bypasses the wizard and writes a chosen
            // calibration date instead.
            if (Keyboard.Modifiers == (ModifierKeys.Alt | ModifierKeys.Shift))
            {
                PickAndWriteCalDate();
            }
            else
            {
                var calibrationDialog = new CalibrationWizard(currentDevices[0])
                {
                    IsResetOptional = isAdvanced,
                    Owner = this
                };
                calibrationDialog.ShowDialog();
                if (calibrationDialog.DialogResult.Value)
                {
                    Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.CalibratedDeviceFormat, currentDevices[0].SerialNumber, currentDevices[0].ID));
                    // The wizard changed the real device, so the clone is rebuilt from it and the
                    // baseline reset; edits made in the dialog before calibrating are dropped.
                    cloneDevice = currentDevices[0].Clone();
                    RefreshDevice();
                }
            }
        }

        /// <summary>
        /// Resetting the baseline first makes HasChangedFromReference report no change.
        /// </summary>
        private void RefreshDevice()
        {
            referenceDevice = cloneDevice.Clone();
            // Assigning the same object again would not count as a change to the DataContext
            // property, so the null step makes every binding read the clone again.
            DataContext = null;
            DataContext = cloneDevice;
        }

        /// <summary>
        /// Requires a picked date and a Yes answer to the reset warning. The worker thread resets
        /// the first device and then writes the date. The date is read from the picker before the
        /// worker starts.
        /// </summary>
        private void PickAndWriteCalDate()
        {
            var dateDlg = new CalibrationDateDialog();
            dateDlg.Owner = this;
            if (dateDlg.ShowDialog() == true)
            {
                if (MessageBox.Show(Properties.Resources.ConfirmResetDeviceWritingCalibrationDate, Properties.Resources.ConfirmResetDeviceTitle, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // Indeterminate and not cancellable, so the user waits until the reset and the
                    // write both finish or one of them throws.
                    ProgressDialog dlg = new ProgressDialog(Properties.Resources.WritingCalibrationDateEllipsis, true);
                    dlg.Owner = this;
                    dlg.IsIndeterminate = true;
                    dlg.SupportsCancellation = false;

                    var date = dateDlg.SelectedDate;
                    dlg.RunWorkerThreadShowDialog((obj, args) =>
                    {
                        var device = currentDevices[0];
                        device.Reset();
                        device.WriteCalibration(date);
                    });

                    // True means the worker finished without an exception. The audit entry then
                    // uses the short-date format, and the clone and baseline are rebuilt from the
                    // device. Otherwise dlg.Error carries the failure message.
                    if (dlg.DialogResult == true)
                    {
                        Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.WroteCalibrationDateToDeviceFormat, date.ToString(Helpers.GetShortDateFormat()), currentDevices[0].SerialNumber, currentDevices[0].ID));
                        cloneDevice = currentDevices[0].Clone();
                        RefreshDevice();
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Properties.Resources.UnableToWriteCalibrationDateColonFormat, dlg.Error.Message), Properties.Resources.UnableToWriteCalibrationDate);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the bound device as a template. If an existing template is selected, it is
        /// overwritten under its name and its cached Device replaced by a clone. Otherwise the user
        /// is asked for a name until it is non-blank and has no character from
        /// Path.GetInvalidFileNameChars, or until the user cancels.
        /// </summary>
        private void btnSaveTemplate_Click(object sender, RoutedEventArgs e)
        {
            Device device = this.DataContext as Device;
            if (device == null) { return; }
            if (cbTemplates.SelectedItem is DevTemplate)
            {
                DevTemplate temp = (DevTemplate)cbTemplates.SelectedItem;
                DeviceTemplate.SaveTemplate(device, temp.Name);
                temp.Device = device.Clone();
                cbTemplates.SelectedItem = temp;
            }
            else
            {
                string name = string.Empty;
                bool isValid = false;
                while(!isValid)
                {
                    InputDialog inputDlg = new InputDialog(Properties.Resources.SpecifyANameForYourTemplateColon, Properties.Resources.TemplateName);
                    inputDlg.Owner = this;
                    // Cancel ends the method without saving anything.
                    if (!inputDlg.ShowDialog().Value)
                    {
                        return;
                    }
                    name = inputDlg.Input;
                    isValid = !String.IsNullOrWhiteSpace(name) && !Path.GetInvalidFileNameChars().Any(a => name.Contains(a));
                    if(!isValid)
                    {
                        MessageBox.Show(Properties.Resources.PleaseEnterAValidFileName);
                    }
                }
                DeviceTemplate.SaveTemplate(device.Clone(), name);
                LoadTemplates();
                // After reloading, the entry with the new name is selected, or nothing if none
                // matches.
                cbTemplates.SelectedItem = Templates.Where(a => a.Name == name).FirstOrDefault();
            }
        }

        /// <summary>
        /// The template's device first takes over the clone's ID, calibration date, serial number,
        /// name, per-channel calibration, start date, address, reading rate and launch time zone,
        /// plus stop date and wraparound when the template supports them. Only its remaining
        /// settings therefore change the clone. The template's stored Device keeps these copied
        /// values. The channel loop uses the template's channel count as the bound for both
        /// devices.
        /// </summary>
        private void cbTemplates_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Anything other than a template, including a cleared selection, is ignored.
            if (!(cbTemplates.SelectedItem is DevTemplate)) { return; }

            var device = ((DevTemplate)cbTemplates.SelectedItem).Device;
            device.ID = cloneDevice.ID;
            device.CalibrationDate = cloneDevice.CalibrationDate;
            device.SerialNumber = cloneDevice.SerialNumber;
            device.SetName(cloneDevice.Name); // its templates are kept and listed under its name
            for (int i = 0; i < device.Channels.Count; i++)
            {
                device.Channels[i].Calibration = cloneDevice.Channels[i].Calibration;
            }
            device.StartDate = cloneDevice.StartDate;
            device.SetAddress(cloneDevice.Address);
            device.ReadingRate = cloneDevice.ReadingRate;
            if (device.Features.HasStopDate)
            {
                device.StopDate = cloneDevice.StopDate;
            }
            if (device.Features.HasWraparound)
            {
                device.IsWrapEnabled = cloneDevice.IsWrapEnabled;
            }
            ((device.ConfigParameters[ConfigTypes.LaunchDateTimeZone] as LaunchDateTimeZoneConfigParameter)).TimeZone = ((cloneDevice.ConfigParameters[ConfigTypes.LaunchDateTimeZone] as LaunchDateTimeZoneConfigParameter)).TimeZone;

            // Cleared first so every binding reads the new clone. referenceDevice is not reset, so
            // the template's differences are written on Apply or OK.
            this.DataContext = null;
            this.DataContext = cloneDevice = device.Clone();

        }

        /// <summary>
        /// Returns true at once when the device has no password. Otherwise it returns true only if
        /// the password dialog closes with a true result.
        /// </summary>
        private static bool PromptPassword(Device device, Window owner)
        {
            if (device.IsPasswordSet)
            {
                var passwordDialog = new PasswordDialog(device, true);
                passwordDialog.Owner = owner;
                passwordDialog.ShowDialog();
                if (!passwordDialog.DialogResult.Value)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets or changes the password of the first device only, through PasswordDialog. Whatever
        /// the result, the clone's password parameter is then replaced with a clone of the real
        /// device's, so the clone matches the device.
        /// </summary>
        private void btnPassword_Click(object sender, RoutedEventArgs e)
        {
            bool wasPasswordSet = currentDevices[0].IsPasswordSet;

            var passwordDialog = new PasswordDialog(currentDevices[0], false);
            passwordDialog.Owner = this;
            passwordDialog.ShowDialog();
            if (passwordDialog.DialogResult.Value)
            {
                MessageBox.Show(Properties.Resources.PasswordSuccessfullyWritten);
            }
            // Runs even when the dialog was cancelled, after the success message if there was one.
            cloneDevice.Password = currentDevices[0].Password.Clone() as PasswordConfigParameter;

            string message;
            if (wasPasswordSet)
            {
                message = string.Format(Properties.AuditTrailRes.ChangedPasswordOfDeviceFormat, currentDevices[0].SerialNumber, currentDevices[0].ID);
            }
            else
            {
                message = string.Format(Properties.AuditTrailRes.SetPasswordForDeviceFormat, currentDevices[0].SerialNumber, currentDevices[0].ID);
            }

            // The audit wording depends on whether a password existed before the dialog opened,
            // and the entry is written only when the dialog succeeded.
            if (passwordDialog.DialogResult.Value)
                Secure.WriteToAuditTrail(message);
        }

        private void btnClearPassword_Click(object sender, RoutedEventArgs e)
        {
            //If password is already clear, we don't need to do anything
            if (!cloneDevice.IsPasswordSet)
            {
                return;
            }

            var canClear = Helpers.IsAdvancedModeEnabled || Helpers.IsTechSupportModeEnabled;

            //if you're not in advanced mode, you need to enter in the current password to clear it
            if (!canClear)
            {
                var passwordDialog = new PasswordDialog(currentDevices[0], true);
                passwordDialog.Owner = this;
                passwordDialog.ShowDialog();
                canClear = passwordDialog.DialogResult.Value;
            }
            //if he's in advanced mode, then ask whether or not to clear the password
            else
            {
                canClear = MessageBox.Show(Properties.Resources.ConfirmClearPasswordMessage, Properties.Resources.ConfirmClearPasswordTitle, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
            }

            // Clearing runs on a worker thread against the first real device. On success the
            // clone's password parameter is copied from that device and an audit entry is written.
            if (canClear)
            {
                var dlg = new ProgressDialog(Properties.Resources.ClearingPasswordEllipsis, true);
                dlg.Owner = this;
                dlg.IsIndeterminate = true;
                dlg.SupportsCancellation = false;

                dlg.RunWorkerThreadShowDialog((obj, args) =>
                {
                    currentDevices[0].ClearPassword();
                });

                // False means the worker threw; dlg.Error supplies the message shown.
                if (!dlg.DialogResult.Value)
                {
                    MessageBox.Show(string.Format(Properties.Resources.UnableToClearPasswordColonFormat, dlg.Error.Message), Properties.Resources.UnableToClearPassword, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    MessageBox.Show(Properties.Resources.PasswordCleared);
                    cloneDevice.Password = currentDevices[0].Password.Clone() as PasswordConfigParameter;
                    Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.ClearedPasswordOfDeviceFormat, currentDevices[0].SerialNumber, currentDevices[0].ID));
                }
            }
        }

        /// <summary>
        /// Writes only when not passive and a change exists. If any device is disconnected, a
        /// message is shown but the dialog still closes with DialogResult true. Only a refused or
        /// failed ApplySettings keeps it open.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Helpers.UpdateFocusedTextBox(); // Enter leaves a channel name typed last in its box
            if (!_passiveApplySettings && HasChangedFromReference())
            {
                if (!currentDevices.All(a => a.COMConnected))
                {
                    MessageBox.Show(Properties.Resources.OneOrMoreDevicesDisconnectedChangesNotApplied, Properties.Resources.UnableToWriteSettings);
                }
                else if (!_justWroteID && !ApplySettings(false))
                {
                    // ApplySettings(false) returns false on a failed check, a refused prompt or a
                    // failed write, and the dialog stays open.
                    return;
                }
            }

            // Writes the combo's unit choice into the clone, which the Device property exposes
            // after the dialog closes; the choice is passed on even in passive mode.
            if (IsEditable)
            {
                AssignEngineeringUnitToClone();
            }

            DialogResult = true;
        }

        /// <summary>
        /// WPF re-queries this handler, so the change check, and the flags it sets, run repeatedly
        /// while the dialog is open.
        /// </summary>
        private void ApplyCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsEditable && HasChangedFromReference();
        }

        /// <summary>
        /// Reports a change when the clone differs from the baseline in any of four ways: a config
        /// parameter whose UpdateOn is Restart or Immediately, the trigger edge, the
        /// engineering-unit Enabled status, or the chosen engineering unit. It stores the last
        /// three results in fields for CopyClonedSettingsToDevice and clears _justWroteID on any
        /// change. Returns false without a clone.
        /// </summary>
        private bool HasChangedFromReference()
        {
            if (cloneDevice == null)
            {
                return false;
            }
            var differentParams = cloneDevice.GetChangedConfigParameters(referenceDevice);
            bool flag = differentParams.Any(a => a.UpdateOn == UpdateOn.Restart || a.UpdateOn == UpdateOn.Immediately);

            //We can use referenceDevice instead of finding corresponding device since they should have the same triggeredge value, if they are different, we can assume it was changed, we dont need to worry about finding the device
            //If we start to use TriggerEdge on other devices besides it we need to change this.
            TriggerEdge defaultTriggerEdge = TriggerEdge.Falling;
            if (cloneDevice.Features.HasTriggerEdge)
            {
                // If the baseline is not a BoardWMiWiDeviceOffline, Falling becomes its edge. The
                // clone, however, is cast directly.
                defaultTriggerEdge = ((referenceDevice) as BoardWMiWiDeviceOffline)?.TriggerEdge ?? defaultTriggerEdge;
                triggerEdgeChanged = defaultTriggerEdge != ((cloneDevice) as BoardWMiWiDeviceOffline).TriggerEdge;
            }
            else
            {
                triggerEdgeChanged = false;
            }

            //same as trigger edge. Most devices (It is also a device-level setting) only have one channel so just looking for the first one should be fine in the general case
            if (cloneDevice.Features.HasEngineeringUnits)
            {
                var firstChannelHasEngUnits = referenceDevice.Channels.FirstOrDefault(a => a.HasEngineeringUnits);
                if (firstChannelHasEngUnits != null)
                {
                    // Only compared when the baseline has an engineering-unit channel. Otherwise
                    // both unit flags keep their previous values.
                    engUnitStatusChanged = !(cloneDevice.EngineeringUnitStatus.Enabled == referenceDevice.EngineeringUnitStatus.Enabled);
                    // The single combo selection stands for the device. Index 0 holds the
                    // placeholder string, so the as-cast yields null.
                    var chosenUnit = SingleChannelUnit.Units[SingleChannelUnit.Index] as EngineeringUnit;
                    if (chosenUnit != null)
                    {
                        engUnitChanged = !chosenUnit.IsSimilar(firstChannelHasEngUnits.EngineeringUnit, true);
                    }
                    else
                    {
                        // With the placeholder chosen, the unit counts as changed when the
                        // baseline channel's unit is not Equal to an identity unit on the display
                        // unit's base: gain 1, offset 0, empty description and label. For example,
                        // a baseline unit with gain 2 gives engUnitChanged true.
                        var defaultEngUnit = new EngineeringUnit(firstChannelHasEngUnits.DisplayUnit.Base)
                        {
                            Description = String.Empty,
                            Label = String.Empty,
                            Gain = 1,
                            Offset = 0
                        };
                        engUnitChanged = !firstChannelHasEngUnits.EngineeringUnit.Equals(defaultEngUnit);
                    }
                }
            }
            else
            {
                engUnitStatusChanged = false;
                engUnitChanged = false;
            }

            bool changed = flag || triggerEdgeChanged || engUnitStatusChanged || engUnitChanged;
            if (changed)
            {
                _justWroteID = false;
            }

            return changed;
        }

        /// <summary>
        /// Looks for a real device that Equals the clone and asks whether writing the clone's
        /// settings needs a reset first. With no match it answers true, so ApplySettings asks for
        /// confirmation.
        /// </summary>
        private bool RequiresResetBeforeConfig()
        {
            var realDevice = currentDevices.FirstOrDefault(d => d.Equals(cloneDevice));
            return realDevice == null || realDevice.RequiresResetBeforeWriteSettings(cloneDevice);
        }

        /// <summary>
        /// Applies with waitForCompletion true and ignores the result. The dialog closes only after
        /// a forced asynchronous wireless channel write, and the flag is cleared first.
        /// </summary>
        private void ApplyCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ApplySettings(true);
            if(_wroteBoardWChannel)
            {
                _wroteBoardWChannel = false;
                DialogResult = true;
            }
        }

        /// <summary>
        /// Turns the mode controls into trigger settings just before writing. A visible mode group
        /// maps the two-point radio to TwoPoint and anything else to Repeating; a hidden group
        /// means Single.
        /// </summary>
        private void FinalizeClone()
        {
            if (cloneDevice.Features.TriggerFeatures.HasTrigger)
            {
                if (gbTriggerMode.Visibility == Visibility.Visible)
                {
                    if (rbTwoPointMode.IsChecked.Value)
                    {
                        cloneDevice.TriggerSettings.Status.TriggerMode = TriggerMode.TwoPoint;
                    }
                    else
                    {
                        cloneDevice.TriggerSettings.Status.TriggerMode = TriggerMode.Repeating;
                    }
                }
                else
                {
                    cloneDevice.TriggerSettings.Status.TriggerMode = TriggerMode.Single;
                }

                // For Repeating and Single with FillMemoryOnFirstTrigger set, the sample count
                // becomes the device's MaxReadings, so any typed count is replaced.
                if (cloneDevice.TriggerSettings.Status.TriggerMode == TriggerMode.Repeating || cloneDevice.TriggerSettings.Status.TriggerMode == TriggerMode.Single)
                {
                    if (cloneDevice.TriggerSettings.Status.FillMemoryOnFirstTrigger)
                    {
                        cloneDevice.TriggerSettings.Samples = (int)cloneDevice.MaxReadings;
                    }
                }

                // Shock trigger types get symmetric thresholds: each axis Low is the negated High,
                // so a High of 5 gives a Low of -5.
                if (cloneDevice.Features.TriggerFeatures.TriggerType.IsShock())
                {
                    cloneDevice.TriggerSettings.XAxis.Low = -cloneDevice.TriggerSettings.XAxis.High;
                    cloneDevice.TriggerSettings.YAxis.Low = -cloneDevice.TriggerSettings.YAxis.High;
                    cloneDevice.TriggerSettings.ZAxis.Low = -cloneDevice.TriggerSettings.ZAxis.High;
                }
            }
        }

        /// <summary>
        /// Steps in order: stop if any device is disconnected; require a real unit when engineering
        /// units are enabled; prompt for each device's password; take the ID-only shortcut for MiWi
        /// devices; require an enabled channel; confirm a reset if needed; finalize the clone; then
        /// write. Returns true once writing finished or asynchronous writes were started, and false
        /// on any refusal or failure.
        /// </summary>
        private bool ApplySettings(bool waitForCompletion)
        {
            changes.Clear();
            var devicesWithIssues = currentDevices.Where(a => !a.COMConnected).ToList();

            //Error checking
            if (devicesWithIssues.Count > 0)
            {
                string message = string.Empty;

                if (!MultipleDevices)
                {
                    message = Properties.Resources.DeviceDisconnected;
                }
                else
                {
                    // Each disconnected device adds one tab-indented line of ID and serial number,
                    // and the joined lines fill argument 0 of the resource format.
                    var multipleMessage = Properties.Resources.MultipleDevicesDisconnectedFormta;
                    var multipleMessageList = string.Empty;
                    foreach (var device in devicesWithIssues)
                    {
                        multipleMessageList += string.Format("\n\t{0} ({1})", device.ID, device.SerialNumber);
                    }
                    message = string.Format(multipleMessage, multipleMessageList);
                }

                MessageBox.Show(message, Properties.Resources.UnableToWriteSettings);
                return false;
            }

            // Index 0 is the placeholder string, so enabling engineering units while it is
            // selected is rejected.
            if (cloneDevice.Features.HasEngineeringUnits && cloneDevice.EngineeringUnitStatus.Enabled && !(SingleChannelUnit.Units[SingleChannelUnit.Index] is EngineeringUnit))
            {
                MessageBox.Show(Properties.Resources.EngineeringUnitMustBeSelectedMessage, Properties.Resources.EngineeringUnitMustBeSelectedTitle);
                return false;
            }

            // Every device is prompted in turn. Any stops at the first cancelled prompt, so later
            // devices are not asked.
            if (currentDevices.Any(d => !PromptPassword(d, this)))
            {
                return false;
            }

            // Computed before FinalizeClone, so mode or sample changes it makes do not appear
            // here. CopyClonedSettingsToDevice recomputes the list for each device.
            var differentParams = cloneDevice.GetChangedConfigParameters(referenceDevice);

            //If the user is only changing the ID and this is a MiWi device, change just the ID
            if (differentParams.Count == 1 && differentParams[0] is DeviceIDConfigParameter && currentDevices.OfType<MiWiDevice>().Any(d => d.Equals(cloneDevice)))
            {
                // Reached only when the ID is the sole changed parameter and some MiWiDevice
                // Equals the clone. The new ID is read from the text box. Each MiWiDevice in the
                // selection gets UpdateDeviceID and an audit entry with its old and new ID, and
                // non-MiWi devices are left alone.
                string newID = txtID.Text;
                string oldID = string.Empty;

                foreach (var device in currentDevices.OfType<MiWiDevice>())
                {
                    oldID = device.ID;
                    device.UpdateDeviceID(newID);
                    Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.ChangedDeviceIDFormat, oldID, newID, device.SerialNumber));
                }

                RefreshDevice();
                _justWroteID = true;

                return true;
            }

            // Devices with toggleable channels must keep at least one channel enabled.
            if (cloneDevice.Features.HasToggleableChannels)
            {
                if (!cloneDevice.Channels.Any(a => a.Enabled == true))
                {
                    MessageBox.Show(Properties.Resources.OneChannelMustBeEnabled, Properties.Resources.NoChannelsEnabled);
                    return false;
                }
            }


            // A No answer ends the method before the clone is finalized or anything is written.
            if (RequiresResetBeforeConfig())
            {
                var msg = Properties.Resources.ConfirmResetDevicesApplyChanges;
                var title = Properties.Resources.ConfirmResetSelectedDevicesTitle;

                if (MessageBox.Show(msg, title, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                {
                    return false;
                }
            }

            // Runs only after every check that can cancel, so a refusal leaves the trigger mode
            // and samples as the user set them.
            FinalizeClone();

            //This doesn't support headerless support but is used only for the CC/C and B sensor. They don't support them, so it's okay.
            if (cloneDevice is BoardWMiWiDeviceOffline && differentParams != null && currentDevices.OfType<BoardWMiWiDevice>().Any())
            {
                // Only for BoardW wireless devices. If the changed wireless status carries a
                // channel that differs from any device's current channel, the write is forced down
                // this path.
                var param = differentParams.OfType<MiWiBoardWWirelessStatusConfigParameter>().FirstOrDefault();
                bool requiresForceChange = param != null && currentDevices.OfType<BoardWMiWiDevice>().Any(a => (a.WirelessStatus as MiWiBoardWWirelessStatusConfigParameter).Channel != param.Channel);

                // The OK path (waitForCompletion false) or a channel change starts writes with no
                // progress dialog. Every device is cast to BoardWMiWiDevice here. A running,
                // armed, real-time reading or busy device is skipped unless some changed parameter
                // needs a restart.
                if (!waitForCompletion || requiresForceChange)
                {
                    foreach (var device in currentDevices)
                    {
                        var realDevice = (BoardWMiWiDevice)device;
                        if (realDevice.IsRunning || realDevice.IsArmed || realDevice.IsRealtimeReading || realDevice.IsBusy)
                        {
                            var useful = cloneDevice.GetChangedConfigParameters(referenceDevice).Any(a => a.UpdateOn == UpdateOn.Restart);
                            if (!useful)
                            {
                                continue;
                            }
                        }

                        // Each device gets its own merged copy, so settings the user did not
                        // change keep that device's own values.
                        var clonedDeviceGoingOverWire = CopyClonedSettingsToDevice(realDevice);

                        realDevice.WriteSettingsAsync(clonedDeviceGoingOverWire);
                        Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.ModifiedSettingsOnDeviceFormat, realDevice.SerialNumber, realDevice.ID));

                        // Cloud-enabled devices get a background info update, logged under the
                        // device's serial number. Its result is neither awaited nor checked.
                        if (realDevice.IsCloudEnabled())
                        {
                            Task.Factory.StartNew(() =>
                            {
                                string MACaddress = realDevice.SerialNumber;
                                DebugOut.WriteLine(DebugLevel.Service, "\tUpdating {0} in the Vellenix Cloud database...", MACaddress);
                                var result = CloudManager.Manager.UpdateLoggerInfo(realDevice, dispose: false, forceUpdate: true);
                            });
                        }
                    }
                    // Tells ApplyCommand_Executed to close the dialog when the channel was forced.
                    // The baseline is not refreshed on this path.
                    _wroteBoardWChannel = requiresForceChange;
                    return true;
                }
            }

            // Synchronous path: WriteSettings runs on the progress dialog's worker. DialogResult
            // false means it threw, and dlg.Error holds the exception. Success resets the baseline
            // through RefreshDevice.
            ProgressDialog dlg = new ProgressDialog(Properties.Resources.WritingSettingsEllipsis, true);
            dlg.Owner = this;
            dlg.IsIndeterminate = true;
            dlg.SupportsCancellation = false;

            dlg.RunWorkerThreadShowDialog(WriteSettings);

            if (!dlg.DialogResult.Value)
            {
                MessageBox.Show(string.Format(Properties.Resources.UnableToWriteSettingsColonFormat, dlg.Error.Message), Properties.Resources.UnableToWriteSettings);
            }
            else
            {
                RefreshDevice();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs on the progress dialog's worker thread. The unit choice goes into the clone first,
        /// so the per-device merge can copy it. Devices are then written in parallel, each from its
        /// own merged copy, and a busy device is skipped unless some changed parameter needs a
        /// restart. Every thread takes the localization engine's culture, so resource strings such
        /// as audit messages follow the app language.
        /// </summary>
        void WriteSettings(object sender, DoWorkEventArgs e)
        {
            AssignEngineeringUnitToClone();

            Task progress = Task.Factory.StartNew(() =>
            {
                Thread.CurrentThread.CurrentUICulture = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture;
                var exceptions = new ConcurrentQueue<Exception>();

                Parallel.ForEach(currentDevices, device =>
                {
                    Thread.CurrentThread.CurrentUICulture = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture;
                    try
                    {
                        if (device.IsRunning || device.IsArmed || device.IsRealtimeReading || device.IsBusy)
                        {
                            var differentParams = cloneDevice.GetChangedConfigParameters(referenceDevice);
                            var usefulChanges = differentParams.Any(a => a.UpdateOn == UpdateOn.Restart);

                            if (!usefulChanges)
                            {
                                return;
                            }
                        }

                        var deviceClone = CopyClonedSettingsToDevice(device);

                        device.WriteSettings(deviceClone);
                        Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.ModifiedSettingsOnDeviceFormat, device.SerialNumber, device.ID));
                    }
                    catch (Exception ex)
                    {
                        // Failures are collected rather than ending the loop, so one failing
                        // device does not stop writes to the others. They are rethrown together
                        // after the loop.
                        exceptions.Enqueue(ex);
                    }
                });

                if (exceptions.Count > 0)
                {
                    throw new AggregateException(exceptions);
                }
            });

            try
            {
                // Wait wraps the task's AggregateException in another one. Flatten merges them,
                // and GetBaseException returns the original exception when exactly one device
                // failed, or the flattened aggregate when several failed. That exception becomes
                // the progress dialog's Error.
                progress.Wait();
            }
            catch (AggregateException ex)
            {
                throw ex.Flatten().GetBaseException();
            }

        }

        /// <summary>
        /// Writes the combo selection into the clone. With the placeholder chosen, every
        /// engineering-unit channel shares a new identity unit on the first such channel's display
        /// base, or UnitBase.None if there is none. Otherwise all of them share the chosen
        /// EngineeringUnit instance from the list.
        /// </summary>
        private void AssignEngineeringUnitToClone()
        {
            if (!cloneDevice.Features.HasEngineeringUnits)
            {
                return;
            }

            var firstEngUChannel = cloneDevice.Channels.FirstOrDefault(a => a.HasEngineeringUnits);
            var defaultEngU = new EngineeringUnit(firstEngUChannel == null ? UnitBase.None : firstEngUChannel.DisplayUnit.Base) // the default the change check compares with
            {
                Description = String.Empty,
                Label = String.Empty,
                Gain = 1,
                Offset = 0
            };
            var chosenUnit = SingleChannelUnit.Units[SingleChannelUnit.Index];
            if (chosenUnit is EngineeringUnit)
            {
                defaultEngU = chosenUnit as EngineeringUnit;
            }

            //Most devices (It is also a device-level setting) only have one channel with an EngineeringUnit so looking for them all is not necessary. For now
            foreach (var channel in cloneDevice.Channels.Where(a => a.HasEngineeringUnits))
            {
                channel.EngineeringUnit = defaultEngU;
            }
        }

        /// <summary>
        /// Builds the settings written to one real device: a clone of that device whose Immediately
        /// and Restart parameters are overwritten only where the user changed a parameter of the
        /// same type. Per-channel alarm settings are always taken from the edited clone. The
        /// trigger edge, engineering-unit status and first engineering unit are copied only when
        /// the last change check flagged them.
        /// </summary>
        private Device CopyClonedSettingsToDevice(Device device)
        {
            var differentParams = cloneDevice.GetChangedConfigParameters(referenceDevice);
            var usefulChanges = differentParams.Where(a => a.UpdateOn == UpdateOn.Immediately || a.UpdateOn == UpdateOn.Restart);
            var deviceClone = device.Clone();
            // Null entries are skipped, and parameters updated on other occasions are not touched.
            var deviceCloneConfigs = deviceClone.ConfigParameters.Where(a => a != null && (a.UpdateOn == UpdateOn.Immediately || a.UpdateOn == UpdateOn.Restart));
            foreach (var param in deviceCloneConfigs)
            {
                // these options are stored in the TriggerAlarm Settings, so we need to get that which will include the correct info for those options.
                if (param is TriggerSettingsConfigParameter)
                {
                    // Trigger settings are carried over as a settings object, not as raw bytes.
                    var temp = usefulChanges.FirstOrDefault(a => a is TriggerSettingsConfigParameter);
                    if (temp != null)
                    {
                        (param as TriggerSettingsConfigParameter).Settings = (temp as TriggerSettingsConfigParameter).Settings;
                    }
                }
                else
                {
                    // Matched by exact runtime type, and the first changed parameter of that type
                    // wins. Its ConfigBytes are applied with Update and then UpdateBytes.
                    var realParam = usefulChanges.FirstOrDefault(a => a.GetType() == param.GetType());
                    if (realParam != null)
                    {
                        param.Update(realParam.ConfigBytes);
                        param.UpdateBytes();
                    }
                }
            }
            deviceClone.UpdateConfigurationParameters();

            if (deviceClone.Features.AlarmFeatures.HasAlarm)
            {
                for (int i = 0; i < deviceClone.Channels.Count; i++)
                {
                    // Alarm settings are assigned whether or not they changed, matching the two
                    // devices' channels by index.
                    deviceClone.Channels[i].AlarmSettingsConfigParameter = cloneDevice.Channels[i].AlarmSettingsConfigParameter;
                }
            }

            // Relies on the flags from the last HasChangedFromReference call, not on a fresh
            // comparison.
            if (triggerEdgeChanged)
            {
                (deviceClone as BoardWMiWiDeviceOffline).TriggerEdge = (cloneDevice as BoardWMiWiDeviceOffline).TriggerEdge;
            }
            if (engUnitStatusChanged)
            {
                deviceClone.EngineeringUnitStatus.Enabled = cloneDevice.EngineeringUnitStatus.Enabled;
            }
            if (engUnitChanged)
            {
                var firstChannelHasEngUnits = deviceClone.Channels.FirstOrDefault(a => a.HasEngineeringUnits);
                var cloneFirstChannelHasEngUnits = cloneDevice.Channels.FirstOrDefault(a => a.HasEngineeringUnits);
                if (firstChannelHasEngUnits != null && cloneFirstChannelHasEngUnits != null)
                {
                    firstChannelHasEngUnits.EngineeringUnit = cloneFirstChannelHasEngUnits.EngineeringUnit;
                }
            }

            return deviceClone;
        }

        /// <summary>
        /// Rebuilds the unit lists whatever the dialog result, so units added or edited there
        /// appear. The selection is taken again from the clone's channel units, so a combo choice
        /// not yet written to the clone is dropped.
        /// </summary>
        private void ManageEngineeringUnits(object a)
        {
            var engineeringUnitsDialog = new EngineeringUnitsDialog();
            engineeringUnitsDialog.Owner = this;
            var result = engineeringUnitsDialog.ShowDialog();

            LoadEngineeringUnits();
        }

        /// <summary>
        /// Unchecking the custom-name box empties the channel's name.
        /// </summary>
        private void cbCustomName_Unchecked(object sender, RoutedEventArgs e)
        {
            Channel channel;
            if ((channel = (sender as FrameworkElement).DataContext as Channel) == null)
            {
                return;
            }

            channel.Name = String.Empty;
        }

        /// <summary>
        /// Checking it restores the name that the channel at the same index had in the baseline. A
        /// channel not found in the clone, or an empty baseline name, leaves the current name
        /// unchanged.
        /// </summary>
        private void cbCustomName_Checked(object sender, RoutedEventArgs e)
        {
            Channel channel;
            if ((channel = (sender as FrameworkElement).DataContext as Channel) == null)
            {
                return;
            }

            int index = cloneDevice.Channels.IndexOf(channel);
            if (index < 0)
            {
                return;
            }

            Channel origChan = referenceDevice.Channels[index];
            if (string.IsNullOrEmpty(origChan.Name))
            {
                return;
            }

            channel.Name = origChan.Name;
        }

        /// <summary>
        /// Only TriggerAlarm devices recompute trigger settings here, and only while no slider
        /// handler has validatingTrigger set.
        /// </summary>
        private void triggerValue_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            if (cloneDevice.Features.TriggerFeatures.HasTrigger && cloneDevice.Features.TriggerFeatures.TriggerType == Device.DeviceTriggerType.TriggerAlarm && !validatingTrigger)
            {
                cloneDevice.UpdateTriggerSettings(rbTwoPointMode.IsChecked == true ? TriggerMode.TwoPoint : TriggerMode.Repeating);
            }
        }

        /// <summary>
        /// Re-entrancy guard: a handler sets it while it rewrites setpoints, and handlers that run
        /// in that time return early.
        /// </summary>
        private bool validatingTrigger;

        /// <summary>
        /// Keeps the order startLow &lt; stopLow &lt; stopHigh &lt; startHigh, with neighbours at
        /// least delta (the start slider's tick) apart and all within the trigger channel's sensor
        /// range. The start-high value the user moved is the anchor. A downward pass caps each
        /// value below its upper neighbour, then an upward pass from the sensor minimum pushes each
        /// above its lower neighbour. Low setpoints take part only when the low trigger is enabled.
        /// </summary>
        private void slTriggerTPStart_UpperValueChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // Returns early until the window is loaded, measured, arranged and visible.
            if (!IsLoaded || !IsArrangeValid || !IsMeasureValid || !IsVisible)
                return;

            if (!cloneDevice.Features.TriggerFeatures.HasTrigger || !cloneDevice.TriggerSettings.Status.IsHighTriggerEnabled || validatingTrigger)
            {
                return;
            }

            validatingTrigger = true;

            double delta = this.slTriggerTPStart.TickFrequency;
            double sensorMinimum = TriggerChannel.SensorRange.Minimum;
            double sensorMaximum = TriggerChannel.SensorRange.Maximum;

            TriggerSettings settings = cloneDevice.TriggerSettings;

            double startHigh = settings.StartSetpoint.High.RemoveExtraDigits(delta);
            double startLow = settings.StartSetpoint.Low.RemoveExtraDigits(delta);
            double stopHigh = settings.StopSetpoint.High.RemoveExtraDigits(delta);
            double stopLow = settings.StopSetpoint.Low.RemoveExtraDigits(delta);

            double upperLimit = startHigh;
            double lowerLimit = sensorMinimum;

            // Example with range 0 to 100, delta 1 and the low trigger on: startHigh moved to 10,
            // with stopHigh 50, stopLow 20 and startLow 5, gives stopHigh 9 and stopLow 8, and
            // startLow stays 5. The upward pass then leaves 5, 8, 9, 10.
            upperLimit = Math.Max(startHigh - delta, sensorMinimum);
            stopHigh = Math.Min(stopHigh, upperLimit);

            upperLimit = Math.Max(stopHigh - delta, sensorMinimum);

            if (settings.Status.IsLowTriggerEnabled)
            {
                stopLow = Math.Min(stopLow, upperLimit);

                upperLimit = Math.Max(stopLow - delta, sensorMinimum);

                startLow = Math.Min(startLow, upperLimit);

                startLow = Math.Max(startLow, lowerLimit);

                lowerLimit = Math.Min(startLow + delta, sensorMaximum);

                stopLow = Math.Max(stopLow, lowerLimit);

                lowerLimit = Math.Min(stopLow + delta, sensorMaximum);

            }

            // Upward pass. Without a low trigger, lowerLimit is still the sensor minimum here, so
            // stopHigh only has to stay in range.
            upperLimit = sensorMaximum;

            stopHigh = Math.Max(stopHigh, lowerLimit);

            lowerLimit = Math.Min(stopHigh + delta, sensorMaximum);

            startHigh = Math.Max(startHigh, lowerLimit);

            startHigh = Math.Min(startHigh, upperLimit);

            // For TriggerAlarm devices the four values are rounded by RoundTriggerSetting, and
            // UpdateTriggerSettings runs with the radio-selected mode before the values are stored
            // below.
            if (cloneDevice.Features.TriggerFeatures.HasTrigger && cloneDevice.Features.TriggerFeatures.TriggerType == Device.DeviceTriggerType.TriggerAlarm)
            {
                var device = (cloneDevice as PRTrans1000);
                startHigh = device.RoundTriggerSetting(startHigh);
                startLow = device.RoundTriggerSetting(startLow);
                stopHigh = device.RoundTriggerSetting(stopHigh);
                stopLow = device.RoundTriggerSetting(stopLow);
                cloneDevice.UpdateTriggerSettings(rbTwoPointMode.IsChecked.Value ? TriggerMode.TwoPoint : TriggerMode.Repeating);
            }

            // Low setpoints are written back only when the low trigger is enabled, so disabled low
            // values stay as they were.
            settings.StartSetpoint.High = startHigh.RemoveExtraDigits(delta);

            settings.StopSetpoint.High = stopHigh.RemoveExtraDigits(delta);

            if (settings.Status.IsLowTriggerEnabled)
            {
                settings.StartSetpoint.Low = startLow.RemoveExtraDigits(delta);

                settings.StopSetpoint.Low = stopLow.RemoveExtraDigits(delta);
            }

            validatingTrigger = false;
        }

        /// <summary>
        /// Same ordering as the start-high handler, anchored on stop-high. The lows are capped
        /// below it, and startHigh is pushed at least delta above it and capped at the maximum.
        /// stopHigh is then clamped between the chain from the minimum and startHigh minus delta.
        /// All four handlers use the start slider's tick as delta.
        /// </summary>
        private void slTriggerTPStop_UpperValueChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!IsLoaded || !IsArrangeValid || !IsMeasureValid || !IsVisible)
                return;

            if (!cloneDevice.Features.TriggerFeatures.HasTrigger || !cloneDevice.TriggerSettings.Status.IsHighTriggerEnabled || validatingTrigger)
            {
                return;
            }

            validatingTrigger = true;

            double delta = this.slTriggerTPStart.TickFrequency;
            double sensorMinimum = TriggerChannel.SensorRange.Minimum;
            double sensorMaximum = TriggerChannel.SensorRange.Maximum;

            TriggerSettings settings = cloneDevice.TriggerSettings;

            double startHigh = settings.StartSetpoint.High.RemoveExtraDigits(delta);
            double startLow = settings.StartSetpoint.Low.RemoveExtraDigits(delta);
            double stopHigh = settings.StopSetpoint.High.RemoveExtraDigits(delta);
            double stopLow = settings.StopSetpoint.Low.RemoveExtraDigits(delta);

            double upperLimit = stopHigh;
            double lowerLimit = sensorMinimum;

            // Example with range 0 to 100 and delta 1: stopHigh moved to 95 with startHigh 90
            // gives startHigh 96, and stopHigh stays 95. Moving it to 100 gives startHigh 100 and
            // pulls stopHigh back to 99.
            upperLimit = Math.Max(stopHigh - delta, sensorMinimum);

            if (settings.Status.IsLowTriggerEnabled)
            {
                stopLow = Math.Min(stopLow, upperLimit);

                upperLimit = Math.Max(stopLow - delta, sensorMinimum);

                startLow = Math.Min(startLow, upperLimit);
            }

            lowerLimit = Math.Min(stopHigh + delta, sensorMaximum);

            startHigh = Math.Max(startHigh, lowerLimit);

            lowerLimit = Math.Min(startHigh + delta, sensorMaximum);

            upperLimit = sensorMaximum;

            startHigh = Math.Min(startHigh, upperLimit);

            upperLimit = Math.Max(startHigh - delta, sensorMinimum);

            lowerLimit = sensorMinimum;

            if (settings.Status.IsLowTriggerEnabled)
            {
                startLow = Math.Max(startLow, lowerLimit);

                lowerLimit = Math.Min(startLow + delta, sensorMaximum);

                stopLow = Math.Max(stopLow, lowerLimit);

                lowerLimit = Math.Min(stopLow + delta, sensorMaximum);
            }

            stopHigh = Math.Max(stopHigh, lowerLimit);

            stopHigh = Math.Min(stopHigh, upperLimit);

            if (cloneDevice.Features.TriggerFeatures.HasTrigger && cloneDevice.Features.TriggerFeatures.TriggerType == Device.DeviceTriggerType.TriggerAlarm)
            {
                var device = (cloneDevice as PRTrans1000);
                startHigh = device.RoundTriggerSetting(startHigh);
                startLow = device.RoundTriggerSetting(startLow);
                stopHigh = device.RoundTriggerSetting(stopHigh);
                stopLow = device.RoundTriggerSetting(stopLow);
                cloneDevice.UpdateTriggerSettings(rbTwoPointMode.IsChecked.Value ? TriggerMode.TwoPoint : TriggerMode.Repeating);
            }

            settings.StartSetpoint.High = startHigh.RemoveExtraDigits(delta);

            settings.StopSetpoint.High = stopHigh.RemoveExtraDigits(delta);

            if (settings.Status.IsLowTriggerEnabled)
            {
                settings.StartSetpoint.Low = startLow.RemoveExtraDigits(delta);

                settings.StopSetpoint.Low = stopLow.RemoveExtraDigits(delta);
            }

            validatingTrigger = false;
        }

        /// <summary>
        /// Anchored on start-low. stopLow and, when the high trigger is on, stopHigh and startHigh
        /// are pushed up by at least delta each, with startHigh capped at the sensor maximum. The
        /// chain is then capped downward from there, and startLow ends clamped between the minimum
        /// and stopLow minus delta.
        /// </summary>
        private void slTriggerTPStart_LowerValueChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!IsLoaded || !IsArrangeValid || !IsMeasureValid || !IsVisible)
                return;

            if (!cloneDevice.Features.TriggerFeatures.HasTrigger || !cloneDevice.TriggerSettings.Status.IsLowTriggerEnabled || validatingTrigger)
            {
                return;
            }

            validatingTrigger = true;

            double delta = this.slTriggerTPStart.TickFrequency;
            double sensorMinimum = TriggerChannel.SensorRange.Minimum;
            double sensorMaximum = TriggerChannel.SensorRange.Maximum;

            TriggerSettings settings = cloneDevice.TriggerSettings;

            double startHigh = settings.StartSetpoint.High.RemoveExtraDigits(delta);
            double startLow = settings.StartSetpoint.Low.RemoveExtraDigits(delta);
            double stopHigh = settings.StopSetpoint.High.RemoveExtraDigits(delta);
            double stopLow = settings.StopSetpoint.Low.RemoveExtraDigits(delta);

            double upperLimit = sensorMaximum;
            // Example with range 0 to 100 and delta 1: startLow moved to 98, with stopLow 20,
            // stopHigh 50 and startHigh 90, ends as 97, 98, 99, 100. The others are pushed to the
            // top, and startLow itself is pulled back by one.
            double lowerLimit = Math.Min(startLow + delta, sensorMaximum);

            stopLow = Math.Max(stopLow, lowerLimit);

            lowerLimit = Math.Min(stopLow + delta, sensorMaximum);

            if (settings.Status.IsHighTriggerEnabled)
            {
                stopHigh = Math.Max(stopHigh, lowerLimit);

                lowerLimit = Math.Min(stopHigh + delta, sensorMaximum);

                startHigh = Math.Max(startHigh, lowerLimit);

                startHigh = Math.Min(startHigh, upperLimit);

                upperLimit = Math.Max(startHigh - delta, sensorMinimum);

                stopHigh = Math.Min(stopHigh, upperLimit);

                upperLimit = Math.Max(stopHigh - delta, sensorMinimum);
            }

            stopLow = Math.Min(stopLow, upperLimit);

            upperLimit = Math.Max(stopLow - delta, sensorMinimum);

            lowerLimit = sensorMinimum;

            startLow = Math.Max(startLow, lowerLimit);

            startLow = Math.Min(startLow, upperLimit);

            if (cloneDevice.Features.TriggerFeatures.HasTrigger && cloneDevice.Features.TriggerFeatures.TriggerType == Device.DeviceTriggerType.TriggerAlarm)
            {
                var device = (cloneDevice as PRTrans1000);
                startHigh = device.RoundTriggerSetting(startHigh);
                startLow = device.RoundTriggerSetting(startLow);
                stopHigh = device.RoundTriggerSetting(stopHigh);
                stopLow = device.RoundTriggerSetting(stopLow);
                cloneDevice.UpdateTriggerSettings(rbTwoPointMode.IsChecked.Value ? TriggerMode.TwoPoint : TriggerMode.Repeating);
            }

            settings.StartSetpoint.Low = startLow.RemoveExtraDigits(delta);

            settings.StopSetpoint.Low = stopLow.RemoveExtraDigits(delta);

            if (settings.Status.IsHighTriggerEnabled)
            {
                settings.StartSetpoint.High = startHigh.RemoveExtraDigits(delta);

                settings.StopSetpoint.High = stopHigh.RemoveExtraDigits(delta);
            }

            validatingTrigger = false;
        }

        /// <summary>
        /// Anchored on stop-low. startLow is capped below it and the high pair is pushed above it,
        /// then the high pair is capped from the sensor maximum. Last, stopLow is clamped between
        /// startLow plus delta and stopHigh minus delta, or the maximum when the high trigger is
        /// off.
        /// </summary>
        private void slTriggerTPStop_LowerValueChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!IsLoaded || !IsArrangeValid || !IsMeasureValid || !IsVisible)
                return;

            if (!cloneDevice.Features.TriggerFeatures.HasTrigger || !cloneDevice.TriggerSettings.Status.IsLowTriggerEnabled || validatingTrigger)
            {
                return;
            }

            validatingTrigger = true;

            double delta = this.slTriggerTPStart.TickFrequency;
            double sensorMinimum = TriggerChannel.SensorRange.Minimum;
            double sensorMaximum = TriggerChannel.SensorRange.Maximum;

            TriggerSettings settings = cloneDevice.TriggerSettings;

            double startHigh = settings.StartSetpoint.High.RemoveExtraDigits(delta);
            double startLow = settings.StartSetpoint.Low.RemoveExtraDigits(delta);
            double stopHigh = settings.StopSetpoint.High.RemoveExtraDigits(delta);
            double stopLow = settings.StopSetpoint.Low.RemoveExtraDigits(delta);

            double upperLimit = stopLow;
            double lowerLimit = sensorMinimum;

            // Example with range 0 to 100 and delta 1: stopLow moved to 3 with startLow 5 pulls
            // startLow down to 2, and the high pair is untouched if it is already above 4.
            upperLimit = Math.Max(stopLow - delta, sensorMinimum);

            startLow = Math.Min(startLow, upperLimit);

            upperLimit = Math.Max(startLow - delta, sensorMinimum);

            lowerLimit = Math.Min(stopLow + delta, sensorMaximum);

            if (settings.Status.IsHighTriggerEnabled)
            {
                stopHigh = Math.Max(stopHigh, lowerLimit);

                lowerLimit = Math.Min(stopHigh + delta, sensorMaximum);

                startHigh = Math.Max(startHigh, lowerLimit);

                lowerLimit = Math.Min(startHigh + delta, sensorMaximum);
            }

            upperLimit = sensorMaximum;

            if (settings.Status.IsHighTriggerEnabled)
            {
                startHigh = Math.Min(startHigh, upperLimit);

                upperLimit = Math.Max(startHigh - delta, sensorMinimum);

                stopHigh = Math.Min(stopHigh, upperLimit);

                upperLimit = Math.Max(stopHigh - delta, sensorMinimum);
            }

            startLow = Math.Max(startLow, sensorMinimum);

            lowerLimit = Math.Min(startLow + delta, sensorMaximum);

            stopLow = Math.Max(stopLow, lowerLimit);

            stopLow = Math.Min(stopLow, upperLimit);

            if (cloneDevice.Features.TriggerFeatures.HasTrigger && cloneDevice.Features.TriggerFeatures.TriggerType == Device.DeviceTriggerType.TriggerAlarm)
            {
                var device = (cloneDevice as PRTrans1000);
                startHigh = device.RoundTriggerSetting(startHigh);
                startLow = device.RoundTriggerSetting(startLow);
                stopHigh = device.RoundTriggerSetting(stopHigh);
                stopLow = device.RoundTriggerSetting(stopLow);
                cloneDevice.UpdateTriggerSettings(rbTwoPointMode.IsChecked.Value ? TriggerMode.TwoPoint : TriggerMode.Repeating);
            }

            settings.StartSetpoint.Low = startLow.RemoveExtraDigits(delta);

            settings.StopSetpoint.Low = stopLow.RemoveExtraDigits(delta);

            if (settings.Status.IsHighTriggerEnabled)
            {
                settings.StartSetpoint.High = startHigh.RemoveExtraDigits(delta);

                settings.StopSetpoint.High = stopHigh.RemoveExtraDigits(delta);
            }
            validatingTrigger = false;
        }

        /// <summary>
        /// Same mapping as FinalizeClone, applied as soon as a mode radio is unchecked, which
        /// happens whenever the other radio is chosen.
        /// </summary>
        private void rbTriggerMode_Unchecked(object sender, RoutedEventArgs e)
        {
            if (cloneDevice.Features.TriggerFeatures.HasTrigger)
            {
                if (gbTriggerMode.Visibility == Visibility.Visible)
                {
                    if (rbTwoPointMode.IsChecked.Value)
                    {
                        cloneDevice.TriggerSettings.Status.TriggerMode = TriggerMode.TwoPoint;
                    }
                    else
                    {
                        cloneDevice.TriggerSettings.Status.TriggerMode = TriggerMode.Repeating;
                    }
                }
                else
                {
                    cloneDevice.TriggerSettings.Status.TriggerMode = TriggerMode.Single;
                }
            }

        }

        /// <summary>
        /// Recomputes trigger settings with the radio-selected mode, guarded so that handlers fired
        /// by that update return early.
        /// </summary>
        private void slTrigger_UpperValueChanged(object sender, RoutedEventArgs e)
        {
            if (cloneDevice.Features.TriggerFeatures.HasTrigger && !validatingTrigger)
            {
                validatingTrigger = true;
                cloneDevice.UpdateTriggerSettings(rbTwoPointMode.IsChecked == true ? TriggerMode.TwoPoint : TriggerMode.Repeating);
                validatingTrigger = false;
            }
        }

        private void slTrigger_LowerValueChanged(object sender, RoutedEventArgs e)
        {
            if (cloneDevice.Features.TriggerFeatures.HasTrigger && !validatingTrigger)
            {
                validatingTrigger = true;
                cloneDevice.UpdateTriggerSettings(rbTwoPointMode.IsChecked == true ? TriggerMode.TwoPoint : TriggerMode.Repeating);
                validatingTrigger = false;
            }
        }

        private void slTriggerAxis_UpperValueChanged(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Checking high re-runs the start-high ordering, so the newly active pair fits around the
        /// lows. Unchecking it on a TriggerAlarm device turns the low trigger on, so that device is
        /// not left with neither side enabled.
        /// </summary>
        private void cbToggleTriggerHigh_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb;
            if ((cb = sender as CheckBox) == null)
            {
                return;
            }

            if (cb.IsChecked.Value)
            {
                slTriggerTPStart_UpperValueChanged(slTriggerTPStart, new RoutedEventArgs());
            }
            else
            {
                if (cloneDevice.Features.TriggerFeatures.TriggerType == Device.DeviceTriggerType.TriggerAlarm)
                {
                    cloneDevice.TriggerSettings.Status.IsLowTriggerEnabled = true;
                }
            }
        }

        /// <summary>
        /// Mirror of the high toggle: checking re-runs the start-low ordering, and unchecking on a
        /// TriggerAlarm device turns the high trigger on.
        /// </summary>
        private void cbToggleTriggerLow_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb;
            if ((cb = sender as CheckBox) == null)
            {
                return;
            }

            if (cb.IsChecked.Value)
            {
                slTriggerTPStart_LowerValueChanged(slTriggerTPStart, new RoutedEventArgs());
            }
            else
            {
                if (cloneDevice.Features.TriggerFeatures.TriggerType == Device.DeviceTriggerType.TriggerAlarm)
                {
                    cloneDevice.TriggerSettings.Status.IsHighTriggerEnabled = true;
                }
            }
        }

        /// <summary>
        /// Leaving the sample count box recomputes trigger settings for TriggerAlarm devices using
        /// the radio-selected mode.
        /// </summary>
        private void txtSampleCount_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cloneDevice.Features.TriggerFeatures.HasTrigger && cloneDevice.Features.TriggerFeatures.TriggerType == Device.DeviceTriggerType.TriggerAlarm)
            {
                cloneDevice.UpdateTriggerSettings(rbTwoPointMode.IsChecked == true ? TriggerMode.TwoPoint : TriggerMode.Repeating);
            }
        }

        // Launch the print dialog and print the properties of each device.
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog().GetValueOrDefault())
            {
                try
                {
                    // Pages are laid out in the printer's imageable area for the chosen ticket.
                    // The real devices are printed, not the clone, so unapplied edits do not
                    // appear.
                    var pageSize = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket).PageImageableArea;

                    var size = new Size(pageSize.ExtentWidth, pageSize.ExtentHeight);
                    var origin = new Point(pageSize.OriginWidth, pageSize.OriginHeight);
                    var rect = new Rect(origin, size);

                    Func<Device, string> titleFormat = a => String.Format(Properties.Resources.PropertiesTitleFormatSingle, a.ID);
                    var generator = new DevicePropertiesDocumentGenerator(rect, titleFormat);
                    foreach (var device in currentDevices)
                    {
                        generator.AddPagesFromSource(device);
                    }

                    var fixedDoc = generator.GenerateDocument();

                    // All devices go into one document, named after the first device's ID. Any
                    // failure in this block, including reading print capabilities, is shown with
                    // its inner message.
                    printDialog.PrintDocument(fixedDoc.DocumentPaginator, String.Format(Properties.Resources.PropertiesTitleFormatSingle, currentDevices.First().ID));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Concat(Properties.Resources.UnableToPrint, Environment.NewLine, Environment.NewLine, ex.GetInnerMessage()), Properties.Resources.UnableToPrint);
                }
            }
        }
    }
}
