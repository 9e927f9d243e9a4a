/*
 * A WPF dialog that collects start and stop settings for one or more loggers and writes them onto
 * a clone of the first device. The constructor clones devices[0] as the binding source, fills the
 * reading-rate list and seeds the date boxes. Radio-button, combo and reading-count handlers all
 * lead to CalculateLogTime, which recomputes the expected log duration and caps the timed-stop
 * picker; while timed stop is checked, a one-second timer keeps that figure current.
 * btnStart_Click validates the choices, copies them onto the clone and sets DialogResult, and
 * IsDelay and WriteSettings expose two of the choices afterward.
 */
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Printing;
using VelleNix;
using MTCommon.Extensions;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for StartDialog.xaml
    /// </summary>
    public partial class StartDialog : Window
    {
        /// <summary>
        /// First device passed in, used for the connection check, the rate list and the features
        /// cbWrap_Click tests.
        /// </summary>
        private Device currentDevice;
        /// <summary>
        /// Full device set; btnProperties_Click passes it on with the clone in place of the first
        /// entry.
        /// </summary>
        private Device[] currentDevices;
        /// <summary>
        /// Clone that is bound as DataContext and receives every setting; it is replaced when the
        /// properties dialog is accepted.
        /// </summary>
        private Device templateDevice;
        /// <summary>
        /// Runs only while timed stop is checked, because that log time depends on the current
        /// clock.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer logTimer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Assigned only in btnStart_Click and false until Start is pressed.
        /// </summary>
        private bool _isDelay;

        /// <summary>
        /// devices needs at least one element, since devices[0] is read unconditionally.
        /// </summary>
        public StartDialog(Device[] devices, bool isBatchStart)
        {
            InitializeComponent();
            currentDevices = devices;
            // Store the first device to clone from and link any controls.
            currentDevice = devices[0];
            // The clone, not the original, is bound, so edits made in the dialog land on the
            // clone.
            this.DataContext = templateDevice = currentDevice.Clone();

            // WriteSettings reads IsChecked.Value, so this box must hold a non-null check state.
            cbBatchWriteSettings.Visibility = isBatchStart ? Visibility.Visible : Visibility.Collapsed;

            var rates = currentDevice.SupportedReadingRates;

            comboReadingRate.ItemsSource = rates;
            // Rates are matched by Seconds rather than by reference; if the device's current
            // interval is not in the list, the first entry is selected instead.
            var selectedRate = rates.FirstOrDefault(r => r.Seconds == currentDevice.ReadingRate.Seconds);
            if (selectedRate == null)
                comboReadingRate.SelectedIndex = 0;
            else
                comboReadingRate.SelectedItem = selectedRate;

            // Defaults to two minutes ahead, the same minimum that the LostFocus handler and
            // btnStart_Click enforce.
            dtDelayStart.Value = DateTime.Now.AddMinutes(2);

            // Stop date at midnight.
            dtDelayStart.Format = dtTimedStop.Format = Helpers.GetDateTimeFormat();
            dtTimedStop.Value = DateTime.Today.AddDays(1);

            // The manual delay panel matters only for IncreaseTime pushbuttons, the same case in
            // which btnStart_Click reads tsManualDelay.
            pnlManualDelay.Visibility = currentDevice.Features.PushbuttonType == Device.DevicePushbuttonType.IncreaseTime ? Visibility.Visible : Visibility.Collapsed;
            cbWrap_Click(cbWrapEnabled, null); // the wrap box shows the logger's setting, which its rule then applies to

            // The timer is configured here but not started; rbStopTimed_Checked starts it.
            logTimer.Interval = TimeSpan.FromSeconds(1);
            logTimer.Tick += logTimer_Tick;
        }

        /// <summary>
        /// Reflects the delayed-start button as of the last Start press, even if that press then
        /// failed validation.
        /// </summary>
        public bool IsDelay
        {
            get { return this._isDelay; }
        }

        public bool WriteSettings
        {
            get { return this.cbBatchWriteSettings.IsChecked.Value; }
        }

        /// <summary>
        /// Setting the value to null and back raises value changes that end on the same value, so
        /// anything reacting to changes sees the current value again.
        /// </summary>
        private void tsManualDelay_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var val = tsManualDelay.Value;
            tsManualDelay.Value = null;
            tsManualDelay.Value = val;
        }

        void logTimer_Tick(object sender, EventArgs e)
        {
            CalculateLogTime();
        }

        /// <summary>
        /// An empty box, or a time under two minutes from now, is reset to now plus two minutes: at
        /// 10:00, entering 10:01 becomes 10:02.
        /// </summary>
        private void dtDelayStart_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!dtDelayStart.Value.HasValue || (dtDelayStart.Value.Value - DateTime.Now).TotalMinutes < 2)
            {
                dtDelayStart.Value = DateTime.Now.AddMinutes(2);
            }
        }

        /// <summary>
        /// Same two-minute rule as the start box; ordering against the start time is checked only
        /// in btnStart_Click.
        /// </summary>
        private void dtTimedStop_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!dtTimedStop.Value.HasValue || (dtTimedStop.Value.Value - DateTime.Now).TotalMinutes < 2)
            {
                dtTimedStop.Value = DateTime.Now.AddMinutes(2);
            }
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            // Connection is checked on the original device before any setting is copied.
            if (!currentDevice.COMConnected)
            {
                MessageBox.Show(Properties.Resources.DeviceDisconnected);
                return;
            }

            // Set before validation, so IsDelay holds this value even when a check below returns
            // early.
            _isDelay = rbStartDelay.IsChecked ?? false;

            if (_isDelay)
            {
                var startDate = dtDelayStart.Value.GetValueOrDefault();
                if (templateDevice.Features.HasStopDate && rbStopTimed.IsChecked == true)
                {
                    if (dtTimedStop.Value.GetValueOrDefault() <= startDate)
                    {
                        MessageBox.Show(Properties.Resources.StopDateMustBeAfterStartDate, Properties.Resources.DateOutOfRange);
                        return;
                    }
                }

                // Milliseconds are dropped before the check. Minutes are rounded up: 119 s gives
                // ceiling(1.98) = 2 and passes, 60 s gives 1 and is rejected, and any past time
                // gives 0 or less.
                startDate = startDate.TruncateMilliseconds();
                var secondsUntilStart = (startDate - DateTime.Now).TotalSeconds;

                if ((int)Math.Ceiling(secondsUntilStart / 60) < 2)
                {
                    MessageBox.Show(Properties.StartDialogRes.StartDateTwoMinutes, Properties.Resources.DateOutOfRange);
                    return;
                }
                else if (secondsUntilStart > templateDevice.Features.MaxStartDelayInterval)
                {
                    // MaxStartDelayInterval is compared in seconds and shown in whole days:
                    // 2,592,000 s divided by 86400 and floored gives 30.
                    MessageBox.Show(string.Format(Properties.StartDialogRes.StartDateDayLimitFormat, Math.Floor(templateDevice.Features.MaxStartDelayInterval / 86400)), Properties.Resources.DateOutOfRange);
                    return;
                }

                // The ticks are rewrapped with Local kind so the device receives an explicitly
                // local time.
                templateDevice.StartDate = new DateTime(startDate.Ticks, DateTimeKind.Local);
            }

            // Configure the start button state.
            if (templateDevice.Features.HasPushButtonStart) { templateDevice.IsPushbuttonEnabled = rbStartManual.IsChecked.GetValueOrDefault(); }

            // Set the stop date.
            if (templateDevice.Features.HasStopDate)
            {
                // Stop date and stop reading are first reset to their empty values, so only the
                // chosen stop mode sets one of them; manual stop leaves both reset.
                templateDevice.StopDate = DateTimeExtensions.MinValueUTC;
            }

            if (templateDevice.Features.CanStopOnReading)
            {
                templateDevice.StopReading = 0;
            }


            if (rbStopTimed.IsChecked == true)
            {
                if (_isDelay)
                {
                    if (dtTimedStop.Value.GetValueOrDefault() <= dtDelayStart.Value.GetValueOrDefault())
                    {
                        MessageBox.Show(Properties.Resources.StopDateMustBeAfterStartDate, Properties.Resources.DateOutOfRange);
                        return;
                    }
                }

                // Without a delay, the stop time only has to be later than now.
                if (!_isDelay)
                {
                    if (dtTimedStop.Value.GetValueOrDefault() <= DateTime.Now)
                    {
                        MessageBox.Show(Properties.Resources.StopDateTooEarly, Properties.Resources.DateOutOfRange);
                        return;
                    }
                }

                var startDate = _isDelay ? dtDelayStart.Value.GetValueOrDefault() : DateTime.Now;

                // grpLogTime.DataContext holds the TimeSpan from CalculateLogTime, capped at
                // memory capacity. For example, 1000 readings at 60 s lasts about 16.7 h, so a
                // stop 24 h away fills memory first and needs confirmation unless wrap is on.
                if (((TimeSpan)grpLogTime.DataContext).TotalSeconds < (dtTimedStop.Value.GetValueOrDefault() - startDate).TotalSeconds)
                {
                    if (cbWrapEnabled.IsChecked != true && MessageBox.Show(Properties.StartDialogRes.ConfirmStartFillMemory, Properties.StartDialogRes.DeviceWillFillMemory, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) != MessageBoxResult.Yes)
                        return;
                }

                var stopDate = dtTimedStop.Value.GetValueOrDefault();
                templateDevice.StopDate = new DateTime(stopDate.Ticks, DateTimeKind.Local);
                if (templateDevice.Features.CanStopOnReading)
                {
                    templateDevice.StopReading = 0;
                }
            }
            else if (rbStopReadings.IsChecked == true)
            {
                // An empty count is taken as 0; a count above MaxReadings is rejected.
                if (txtStopReadings.Value.GetValueOrDefault() > templateDevice.MaxReadings)
                {
                    MessageBox.Show(Properties.StartDialogRes.StopReadingTooHighMessage, Properties.StartDialogRes.StopReadingTooHighTitle);
                    return;
                }

                templateDevice.StopReading = txtStopReadings.Value.GetValueOrDefault();
                templateDevice.StopDate = DateTimeExtensions.MinValueUTC;
            }

            if (rbStartManual.IsChecked == true && templateDevice.Features.PushbuttonType == Device.DevicePushbuttonType.IncreaseTime)
            {
                templateDevice.SetStartDelay(tsManualDelay.Value.GetValueOrDefault().TotalSeconds);
            }

            // The constructor always selects an item when the rate list is non-empty, so this cast
            // sees the current choice.
            templateDevice.ReadingRate = (Device.ReadingRateInfo)comboReadingRate.SelectedItem;

            if (templateDevice.Features.HasWraparound)
            {
                templateDevice.IsWrapEnabled = cbWrapEnabled.IsChecked.GetValueOrDefault();
            }

            // The `as` cast yields null for devices without this parameter type, and the step is
            // then skipped.
            var miwiConfig = templateDevice.ConfigParameters[VelleNix.Configuration.ConfigTypes.MiWiWirelessStatus] as VelleNix.Configuration.MiWiWirelessStatusConfigParameter;

            if (miwiConfig != null)
            {
                // The reading interval is truncated to whole seconds before it is mapped to a
                // wireless update interval.
                miwiConfig.SlowUpdateInterval = CalculateUpdateRate((int)templateDevice.ReadingRate.Seconds, Properties.Settings.Default.WirelessUpdateRatePercentage);
            }

            // Setting DialogResult closes the dialog with true; each early return above leaves it
            // open.
            DialogResult = true;
        }

        /// <summary>
        /// Maps a 0–100 percentage to −1..+1 around a midpoint m = 0.28·rate + 13.6, moving toward
        /// 60 when positive and toward 10 when negative, then clamps to 10–60 and rounds. For
        /// example, rate 60 and 75 % give m = 30.4 and 30.4 + 29.6·0.5 = 45.2, which becomes 45; 50
        /// % returns m itself.
        /// </summary>
        private ushort CalculateUpdateRate(double readingRate, double updatePercent)
        {
            double result = 0;
            updatePercent = (updatePercent / 50.0) - 1;
            double m = (readingRate * 0.28) + 13.6;

            if (updatePercent > 0)
                result = m + ((60.0 - m) * (updatePercent));
            else
                result = m + ((m - 10.0) * (updatePercent));

            if (result < 10.0)
                result = 10;
            if (result > 60.0)
                result = 60;

            return (ushort) Math.Round(result, 0);
        }

        private void btnProperties_Click(object sender, RoutedEventArgs e)
        {
            // The properties dialog edits the clone together with the remaining devices, not the
            // originals.
            var propertiesDialog = new DevicePropertiesDialog(new[] { templateDevice }.Concat(currentDevices.Skip(1)).ToArray(), true);
            propertiesDialog.Owner = this;
            if (propertiesDialog.ShowDialog().GetValueOrDefault())
            {
                // The DataContext is cleared before the new device is assigned so that every
                // binding re-reads from it. The wrap rule is then reapplied because the returned
                // device may carry a different wrap setting.
                this.DataContext = null;
                templateDevice = propertiesDialog.Device;
                this.DataContext = templateDevice;
                cbWrap_Click(cbWrapEnabled, null);
            }
        }

        /// <summary>
        /// Wrapping and stop-after-N-readings exclude each other: turning wrap on moves a readings
        /// stop to manual stop and disables the readings option. This applies only when the
        /// original device supports a stop date.
        /// </summary>
        private void cbWrap_Click(object sender, RoutedEventArgs e)
        {
            if (currentDevice.Features.HasStopDate)
            {
                var isChecked = cbWrapEnabled.IsChecked.Value;

                if (isChecked)
                {
                    if (rbStopReadings.IsChecked.Value)
                    {
                        rbStopManual.IsChecked = isChecked;
                    }
                }

                rbStopReadings.IsEnabled = !isChecked;
            }
        }

        private void comboReadingRate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // If shock mode isn't disabled, update it based on the rate selection.
            if (templateDevice.Features.HasConfigurableShockRecordingMode)
            {
                // Relies on devices with this feature implementing IShockRecordingModeDevice;
                // otherwise `as` yields null.
                var shockRecordingModeDevice = templateDevice as IShockRecordingModeDevice;

                // A reading interval no longer than the peak sample interval forces
                // PeakWithoutShockRecording and locks the shock combo.
                if (((Device.ReadingRateInfo)comboReadingRate.SelectedItem).Seconds <= shockRecordingModeDevice.PeakSampleRate.Seconds)
                {
                    shockRecordingModeDevice.ShockRecordingMode = VelleNix.Configuration.ShockRecordingMode.PeakWithoutShockRecording;
                    comboShockMode.IsEnabled = false;
                }
                else
                {
                    comboShockMode.IsEnabled = true;
                }
            }

            CalculateLogTime();
        }

        private void CalculateLogTime()
        {
            // Returns while templateDevice is still unassigned, for example for events raised
            // inside InitializeComponent.
            if (templateDevice == null)
                return;

            TimeSpan totalLogTime;

            double readingRate = ((Device.ReadingRateInfo)comboReadingRate.SelectedItem).Seconds;
            if (templateDevice.Features.HasPushButtonStart)
            {
                templateDevice.IsPushbuttonEnabled = rbStartManual.IsChecked.Value;
            }

            // Calculate full run time.
            totalLogTime = TimeSpan.FromSeconds(Math.Min(templateDevice.MaxReadings * readingRate, TimeSpan.MaxValue.TotalSeconds - 1));

            // Calculate log time until stop.
            DateTime startDate = DateTime.Now;

            // Manual stop shows the full capacity.
            if (rbStopManual.IsChecked.Value)
            {
                grpLogTime.DataContext = totalLogTime;
            }
            else
            {
                if (rbStartDelay.IsChecked.Value)
                {
                    startDate = dtDelayStart.Value ?? DateTime.Now; // a box emptied and not yet left
                }
                else
                {
                    startDate = DateTime.Now;
                }

                startDate = startDate.TruncateMilliseconds();

                TimeSpan logTime = totalLogTime;

                if (rbStopTimed.IsChecked.Value)
                {
                    // An empty stop box gives a zero span.
                    logTime = (dtTimedStop.Value ?? startDate) - startDate;
                }
                else if (rbStopReadings.IsChecked.Value)
                {
                    logTime = TimeSpan.FromSeconds(Math.Min(txtStopReadings.Value.GetValueOrDefault() * readingRate, TimeSpan.MaxValue.TotalSeconds - 1));
                }

                // The displayed time is clamped to the range from zero to full capacity.
                if (logTime < TimeSpan.FromSeconds(0))
                {
                    logTime = TimeSpan.FromSeconds(0);
                }

                if (logTime > totalLogTime)
                {
                    logTime = totalLogTime;
                }

                grpLogTime.DataContext = logTime;
            }

            // Shrinks the span so that startDate plus capacity stays below DateTime.MaxValue.
            var maxSecondsRange = DateTime.MaxValue - startDate;
            if (totalLogTime > maxSecondsRange)
                totalLogTime = maxSecondsRange - TimeSpan.FromSeconds(1);

            // The moment memory runs out becomes the picker's ceiling, and a later stop value is
            // pulled back to it.
            var endDate = startDate + totalLogTime;

            // Set the max value of the timed stop
            if (dtTimedStop.Value > endDate)
                dtTimedStop.Value = endDate;

            dtTimedStop.Maximum = endDate.AddSeconds(1);
        }

        private void rbStopTimed_Checked(object sender, RoutedEventArgs e)
        {
            CalculateLogTime();
            logTimer.Start();
        }

        private void rbStopTimed_Unchecked(object sender, RoutedEventArgs e)
        {
            logTimer.Stop();
            CalculateLogTime();
        }

        /// <summary>
        /// The start choice changes startDate and the pushbutton flag, so the figures are
        /// recomputed.
        /// </summary>
        private void rbStartManual_CheckedToggled(object sender, RoutedEventArgs e)
        {
            CalculateLogTime();
        }

        /// <summary>
        /// The stop count feeds the readings-stop duration.
        /// </summary>
        private void txtStopReadings_ValueChanged(object sender, EventArgs e)
        {
            CalculateLogTime();
        }
    }
}
