using ActiproSoftware.Windows.Controls.Wizard;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using MTCommon;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Base = VelleNix.Units.UnitBase;

namespace LORRIRIA.Wizards
{
    /// <summary>
    /// Interaction logic for CalibrationWizard.xaml
    /// </summary>
    public partial class CalibrationWizard : AeroWizardWindow
    {
        #region Members

        private CalWizardInfo calibrationInfo;
        private bool isWriting;
        private bool esn;


        /// <summary>
        /// Decides both which confirmation prompt is shown and which WriteCalibration overload is
        /// called.
        /// </summary>
        public bool IsResetOptional
        {
            get { return esn; }
            set { esn = value; }
        }

        #endregion

        #region Constructors

        public CalibrationWizard(Device device)
        {
            InitializeComponent();

            //Create a new object as the 'Tag' of calibrationWizard which is the main model for tracking user input
            calibrationInfo = new CalWizardInfo { Device = device };
            wizard.Tag = calibrationInfo;

            //Bind device channels to wizard, by default select all
            ObservableCollection<ChannelCalibration> elementalChannels = new ObservableCollection<ChannelCalibration>();
            for (int i = 0; i < device.Channels.Count; i++)
                elementalChannels.Add(new ChannelCalibration() { Channel = device.Channels[i], ChannelIndex = i + 1, IsSelected = true }); //Default select all channels

            lstSelectedChannels.ItemsSource = elementalChannels;

            //If this is a one channel device just go to the 'Method' page
            if (elementalChannels.Count == 1)
            {
                // Single-channel devices skip channel selection, and Back is disabled because
                // there is no earlier page to return to.
                wizard.SelectedPage = inputMethodPage;
                inputMethodPage.BackButtonEnabled = false;
            }
        }

        #endregion

        #region Wizard_Events

        /// <summary>
        /// When user clicks 'Select all' button call ToggleSelectedChannels with true
        /// to set all channel selection to true
        /// </summary>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            ToggleSelectedChannels(true);
        }

        /// <summary>
        /// When user clicks 'Unselect all' button call ToggleSelectedChannels with false
        /// to set all channel selections to false
        /// </summary>
        private void UnselectAll_Click(object sender, RoutedEventArgs e)
        {
            ToggleSelectedChannels(false);
        }

        /// <summary>
        /// Loop through the list of selected channels and set their selection state to 'select'
        /// </summary>
        /// <param name="select">if true select all channels, if false unselect all channels</param>
        private void ToggleSelectedChannels(bool select)
        {
            foreach (ChannelCalibration cal in lstSelectedChannels.ItemsSource as ObservableCollection<ChannelCalibration>)
            {
                cal.IsSelected = select;
            }
        }

        /// <summary>
        /// Fires when a user selectes or unselects a channel. If no channels are selected disable the 'next' button
        /// </summary>
        private void Channel_SelectedChanged(object sender, RoutedEventArgs e)
        {
            //If no channels are selected the user can not continue
            channelSelectionPage.NextButtonEnabled = ((lstSelectedChannels.ItemsSource as ObservableCollection<ChannelCalibration>).Count(a => a.IsSelected) > 0);
        }

        /// <summary>
        /// When the channel selection page is no longer selected reset the CalibrationInfo setting collection,
        /// this collection is used to track the calibration user input for each channel. For each selected channel
        /// we need to create a new setting with the required min/max value properties as well as the unit and thermocouple of the channel.
        /// </summary>
        private void channelSelectionPage_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            ObservableCollection<ChannelCalibration> elementalChannels = lstSelectedChannels.ItemsSource as ObservableCollection<ChannelCalibration>;
            // The settings are rebuilt each time the user leaves the channel page. Going back and
            // forward again discards values typed on later pages.
            calibrationInfo.CalibrationSettings.Clear();

            foreach (var cal in elementalChannels.Where(a => a.IsSelected))
            {
                CalibrationSetting setting = new CalibrationSetting();
                if (cal.Channel.HasThermocouple)
                {
                    setting.ThermocoupleType = ((IThermocoupleChannel)cal.Channel).ThermocoupleType;
                }

                // Set the unit of the setting to the unit that should be entered
                setting.Unit = cal.Channel.HasThermocouple && !Helpers.IsNetworkInternal ? cal.Channel.DisplayUnit : cal.Channel.SensorUnit;

                // check if percent unit or normal unit
                if (cal.Channel.HasThermocouple && cal.Channel.DisplayUnit.Type != UnitType.Relative)
                {
                    // Thermocouple channels whose display unit is not relative get a fixed 0 to
                    // 100 scale instead of the sensor range.
                    setting.ExpectedScale.Low = setting.ActualScale.Low = 0;
                    setting.ExpectedScale.High = setting.ActualScale.High = 100;
                }
                else
                {
                    setting.ExpectedScale.Low = setting.ActualScale.Low = cal.Channel.SensorRange.Minimum;
                    setting.ExpectedScale.High = setting.ActualScale.High = cal.Channel.SensorRange.Maximum;
                }

                CalibrationModel model = new CalibrationModel() {
                    ChannelNumber = cal.ChannelIndex,
                    IsFirstOfUnitType = calibrationInfo.CalibrationSettings.Count(cm => cm.ReferenceChannel.SensorUnit.Type == cal.Channel.SensorUnit.Type) <= 0,
                    ReferenceChannel = cal.Channel,
                    Setting = setting
                };

                // Add the setting
                calibrationInfo.CalibrationSettings.Add(model);
            }
        }

        /// <summary>
        /// When the High/Low method is selected all channels settings will not be gain/offset settings, also when specifying the unit of each
        /// setting it should be set to the unit that should be entered.
        /// </summary>
        private void HighLow_Click(object sender, RoutedEventArgs e)
        {
            calibrationInfo.IsGainOffset = false;

            foreach (CalibrationModel cal in calibrationInfo.CalibrationSettings)
            {
                // High/Low entry always uses the display unit, unlike the channel-page default,
                // which can be the sensor unit.
                cal.Setting.Unit = cal.ReferenceChannel.DisplayUnit;

                // Current-based units get a 4 to 7 default on both scales. This overwrites the
                // sensor-range defaults each time High/Low is chosen.
                if (cal.Setting.Unit.Base == Base.Current)
                {
                    cal.Setting.ExpectedScale.Low = 4.0;
                    cal.Setting.ExpectedScale.High = 7.0;
                    cal.Setting.ActualScale.Low = 4.0;
                    cal.Setting.ActualScale.High = 7.0;
                }

                cal.IsGainOffset = false;
            }
        }

        /// <summary>
        /// When the Gain/Offset method is selected set the calibrationInfo IsGainOffset flag, update each calibration setting to
        /// be a gain/offset setting. Use the variables Gain and Offset to track the user input of these values. Also
        /// specify the correct sensor unit for each channel to be used when entering Gain/Offset.
        /// </summary>
        private void GainOffset_Click(object sender, RoutedEventArgs e)
        {
            calibrationInfo.IsGainOffset = true;

            foreach (CalibrationModel cal in calibrationInfo.CalibrationSettings)
            {
                cal.Setting.Unit = cal.ReferenceChannel.SensorUnit;
                cal.IsGainOffset = true;
            }
        }

        /// <summary>
        /// When the confirmation page is selected it is required to have a calibration date field,
        /// set the calibration date to the current date, and show the optional reset field if needed.
        /// </summary>
        private void confirmPage_Selecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            //Default the calibration date to the current system date
            this.dtpCalibrationDate.Value = DateTime.Today;

            // This panel is shown only when the reset is optional.
            if (IsResetOptional) { this.dpCalibrationDate.Visibility = System.Windows.Visibility.Visible; }

            // The Next button reads "Write" only while this page is shown. Both branches of
            // confirmPage_Unselecting restore it.
            wizard.NextButtonText = Properties.Resources.Write;
        }

        /// <summary>
        /// When the confirmation page is no longer selected ensure that we are allowed to continue by
        /// confirming that the device should be reset first. If we are reseting the device and the 'next' button
        /// was clicked change the text of the 'next' button to write.
        /// </summary>
        private void confirmPage_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            //If we are going to the write page then we are about to reset the device, ask user to confirm
            if ((e.SelectionFlags & WizardPageChangeSelectionFlags.Next) == WizardPageChangeSelectionFlags.Next)
            {
                bool cancel = false;

                // With an optional reset, Yes resets, No continues without a reset, and Cancel
                // stays on the page. resetBeforeCal changes only on this path.
                if (IsResetOptional)
                {
                    var result = MessageBox.Show(Properties.WizardRes.AskResetDeviceBeforeCal, Properties.Resources.ConfirmResetDeviceTitle, MessageBoxButton.YesNoCancel);
                    cancel = (result == MessageBoxResult.Cancel);
                    resetBeforeCal = result == MessageBoxResult.Yes;
                }
                else
                {
                    // When the reset is mandatory, any answer other than Yes keeps the user on the
                    // confirmation page.
                    cancel = MessageBox.Show(Properties.WizardRes.ConfirmResetDeviceCalibration, Properties.Resources.ConfirmResetDeviceTitle, MessageBoxButton.YesNo) != MessageBoxResult.Yes;
                }

                if (cancel)
                {
                    // Cancelling the page change keeps the Next button text as "Write", since it
                    // is restored only below.
                    e.Cancel = true;
                    e.Handled = true;
                    return;
                }

                wizard.NextButtonText = Properties.Resources.NextButtonText;
            }
            else
            {
                wizard.NextButtonText = Properties.Resources.NextButtonText;
            }
        }

        /// <summary>
        /// When the applying/writing page is being selected by the wizard we will call the 'Calibrate' method
        /// to deal with the communication and database writes. Which will be handled in a background worker.
        /// </summary>
        private void applyingPage_Selecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            //Begin the writing process
            Calibrate();
        }

        /// <summary>
        /// This method will switch the isWriting flag to true once we enter the 'Writing' page.
        /// It then adds a progress changed event to the devices event handler, and sets the reset before calibration flag
        /// so we can tell if we need to reset the device. Once ready it creates a background worker that will do the work
        /// and adds its finished event handler
        /// </summary>
        private void Calibrate()
        {
            isWriting = true;
            Device device = calibrationInfo.Device;
            // SpecifyKind relabels the picked local date as UTC without shifting the clock value.
            // An empty picker falls back to today.
            DateTime calibrationDate = DateTime.SpecifyKind((dtpCalibrationDate.Value ?? DateTime.Today), DateTimeKind.Utc);

            //Attach the progress changed event
            device.ProgressChanged += device_ProgressChanged;

            //Actually write the calibration data in the background
            BackgroundWorker worker = new BackgroundWorker();
            // DoWork runs off the UI thread. The calibration date is therefore read from the date
            // picker beforehand, and this body touches no controls.
            worker.DoWork += (a, b) =>
            {
                //Set the calibration values
                foreach (CalibrationModel cal in calibrationInfo.CalibrationSettings)
                {
                    if (cal.IsGainOffset)
                    {
                        //Set offset
                        cal.ReferenceChannel.Calibration[0] = cal.Setting.Offset;

                        //If there is no gain (only one dimensional calibration) don't set the gain
                        if (cal.ReferenceChannel.Calibration.Count > 1)
                        {
                            cal.ReferenceChannel.Calibration[1] = cal.Setting.Gain;
                        }
                    }
                    else
                    {
                        // Gain/Offset entries are typed in the sensor unit, so High/Low scales are
                        // converted to that unit before Offset, Gain or the low values are read.
                        cal.Setting.ConvertScaleUnit(cal.ReferenceChannel.SensorUnit);

                        //If this calibration has a gain (two field calibration), set Gain/Offset, else calc the offset
                        if (cal.ReferenceChannel.Calibration.Count > 1)
                        {
                            cal.ReferenceChannel.Calibration[0] = cal.Setting.Offset;
                            cal.ReferenceChannel.Calibration[1] = cal.Setting.Gain;
                        }
                        else
                        {
                            //Low part
                            cal.ReferenceChannel.Calibration[0] = cal.Setting.ActualScale.Low - cal.Setting.ExpectedScale.Low;
                        }
                    }
                }

                //If we are to reset the device before calibration pass flag to device write
                if (IsResetOptional)
                    device.WriteCalibration(calibrationDate, resetBeforeCal);
                else
                    device.WriteCalibration();

                // worker_RunWorkerCompleted does not read this result; it takes the device from
                // calibrationInfo.
                b.Result = device;
            };
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Handle the device progress changed event amd update the write progress bar with the %
        /// </summary>
        private void device_ProgressChanged(Device sender, ProgressChangedEventArgs e)
        {
            // WriteCalibration runs inside DoWork, so progress events can arrive on the worker
            // thread and must be marshalled to the dispatcher before updating the bar.
            progressWrite.Dispatcher.Invoke(new System.Action(() => progressWrite.Value = e.ProgressPercentage));
        }

        /// <summary>
        /// When the device communication completed we are no longer writing. Detach the device progress changed event handler.
        /// If we have an error we need to update the error text with the reason for the failure and show the retry button,
        /// we can also switch the back/cancel buttons back as well. Otherwise we are finished so select the finish page.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared before error handling so the window can be closed after either a failure or
            // success.
            isWriting = false;

            Device device = calibrationInfo.Device;

            //Detach the progress changed event
            device.ProgressChanged -= device_ProgressChanged;

            if (e.Error != null)
            {
                string reason = string.Empty;

                // When the port is disconnected, a device-not-found message is shown instead of
                // the exception text.
                if (!device.COMConnected)
                {
                    reason = Properties.Resources.DeviceNotFound;
                }
                else
                {
                    reason = e.Error.Message;
                }

                txtWriteStatus.Text = string.Format(Properties.WizardRes.UnableToWriteCalibrationSettingsFormat, reason);

                btnRetry.Visibility = System.Windows.Visibility.Visible;
                // Back and Cancel are enabled again only on failure; btnRetry_Click disables them
                // before writing again.
                applyingPage.BackButtonEnabled = true;
                applyingPage.CancelButtonEnabled = true;
            }
            else
            {
                wizard.SelectedPage = finishPage;
            }
        }

        /// <summary>
        /// When the wizard is completed set the DialogResult of the window to true (this will save changes).
        /// </summary>
        private void wizard_Finish(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window, and true tells the caller to save changes.
            DialogResult = true;
        }

        #endregion

        #region GlobalEvents

        /// <summary>
        /// Handle the change in selected wizard pages, update the new page to have reference to the previous
        /// page so we can use navigation buttons properly.
        /// </summary>
        private void wizard_SelectedPageChanging(object sender, WizardSelectedPageChangeEventArgs e)
        {
            // PreviousPage is set only on forward moves, so Back returns to the page actually
            // visited, including when pages were skipped.
            if (e.NewSelectedPage != null && e.OldSelectedPage != null && (e.SelectionFlags & WizardPageChangeSelectionFlags.Next) == WizardPageChangeSelectionFlags.Next)
            {
                e.NewSelectedPage.PreviousPage = e.OldSelectedPage;
            }
        }

        /// <summary>
        /// Retry the the device write procedure.
        /// </summary>
        private void btnRetry_Click(object sender, RoutedEventArgs e)
        {
            txtWriteStatus.Text = Properties.Resources.WritingCalibrationSettings;
            btnRetry.Visibility = System.Windows.Visibility.Hidden;
            applyingPage.BackButtonEnabled = false;
            applyingPage.CancelButtonEnabled = false;
            Calibrate();
        }

        /// <summary>
        /// When closing window check if we are writing, if we are writing don't let the user close the window.
        /// </summary>
        private void AeroWizardWindow_Closing(object sender, CancelEventArgs e)
        {
            // Closing is blocked while isWriting is set, that is from Calibrate until the worker
            // completes.
            if (isWriting) { e.Cancel = true; }
        }

        #endregion

        /// <summary>
        /// Defaults to resetting. It is only changed by the prompt shown when IsResetOptional is
        /// true.
        /// </summary>
        bool resetBeforeCal = true;
    }

    /// <summary>
    /// This class represents the model that is controlling what happens during the calibration wizard. Currently this
    /// only adds a calibration field to the wizard info model. Gain offset is used to select the wizard path and
    /// calibrationSettings is a collection of calibration base setting objects.
    /// </summary>
    public class CalWizardInfo : WizardInfoModel
    {
        #region Members

        private bool _isGainOffset = false;
        private ObservableCollection<CalibrationModel> _calibrationSettings = new ObservableCollection<CalibrationModel>();

        #endregion

        #region Properties

        public bool IsGainOffset
        {
            get { return _isGainOffset; }
            set 
            {
                _isGainOffset = value;
                OnPropertyChanged("IsGainOffset");
            }
        }

        public ObservableCollection<CalibrationModel> CalibrationSettings
        {
            get { return _calibrationSettings; }
            set 
            { 
                _calibrationSettings = value;
                OnPropertyChanged("CalibrationSettings");
            }
        }

        #endregion
    }

    /// <summary>
    /// One row per device channel on the selection page, checked by default.
    /// </summary>
    public class ChannelCalibration : NotifyPropertyChangedBase
    {
        private bool _isSelected;
        private Channel _channel;

        public int ChannelIndex
        {
            get;
            set;
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public Channel Channel
        {
            get { return _channel; }
            set
            {
                _channel = value;
                OnPropertyChanged("Channel");
            }
        }
    }
}
