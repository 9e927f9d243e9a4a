/*
 * Steps through the calibration settings held in CalWizardInfo one at a time, on a single wizard
 * page. On Next or Back it moves CurrentIndex and rebinds the page. The wizard leaves the page
 * only past either end of the list. When Next is pressed on the first setting of a unit type, the
 * chosen unit and ambient temperature are copied to every matching setting. Thermocouple values
 * are then checked against the channel's temperature range. Validation events of the four input
 * boxes turn the Next and Back buttons on and off.
 */
using ActiproSoftware.Windows.Controls.Wizard;
using VelleNix;
using VelleNix.Configuration;
using VelleNix.Units;
using MTCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA.Wizards
{
    public partial class CalibrationInputPage : WizardPage
    {
        public CalibrationInputPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the calibration wizard page
        /// </summary>
        void InitializePage()
        {
            // Wizard.Tag must hold a CalWizardInfo; with anything else the as-cast gives null and
            // the next line throws.
            var wizInfo = Wizard.Tag as CalWizardInfo;
            var currentSetting = wizInfo.CalibrationSettings[wizInfo.CurrentIndex];

            // The DataContext is cleared before the combo source changes and set again only at the
            // end, so the bindings attach to the new setting after the page is rebuilt.
            this.DataContext = null;

            // The conversion list comes from the setting's own unit in one case and from the
            // channel's sensor unit in the other.
            if (Helpers.IsNetworkInternal)
            {
                comboUnit.ItemsSource = currentSetting.Setting.Unit.AllConversions;
            }
            else
            {
                comboUnit.ItemsSource = currentSetting.ReferenceChannel.SensorUnit.AllConversions;
            }

            // With a single conversion there is nothing to choose; Hidden rather than Collapsed
            // keeps the layout in place.
            comboUnit.Visibility = (comboUnit.Items.Count > 1) ? Visibility.Visible : Visibility.Hidden;
            comboUnit.IsEnabled = currentSetting.IsFirstOfUnitType; // Next takes the unit there, for every channel of its kind

            // The channel's Name is used for the caption, or its Description when the Name is null
            // or whitespace.
            this.Caption = String.Format(LORRIRIA.Properties.WizardRes.DefineCalibrationForChannelFormat, currentSetting.ChannelNumber, String.IsNullOrWhiteSpace(currentSetting.ReferenceChannel.Name) ? currentSetting.ReferenceChannel.Description : currentSetting.ReferenceChannel.Name);
            this.DataContext = currentSetting;
        }

        /// <summary>
        /// Initializes the page
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSelecting(WizardSelectedPageChangeEventArgs e)
        {
            base.OnSelecting(e);
            // The page is rebuilt each time it is selected, so it always shows the setting at
            // CurrentIndex.
            InitializePage();
        }

        /// <summary>
        /// Moves to the next page
        /// </summary>
        /// <param name="e"></param>
        protected override void OnUnselecting(WizardSelectedPageChangeEventArgs e)
        {
            base.OnUnselecting(e);

            // If the base class or another handler has already dealt with this change, nothing
            // more is done.
            if (e.Handled)
            {
                return;
            }

            var goingNext = (e.SelectionFlags & WizardSelectionFlags.Next) == WizardSelectionFlags.Next;
            var goingBack = (e.SelectionFlags & WizardSelectionFlags.Back) == WizardSelectionFlags.Back;

            var wizardInfo = (CalWizardInfo)Wizard.Tag;

            if (goingNext)
            {
                bool hasTC = false;
                Unit unit = null;

                var curSetting = wizardInfo.CalibrationSettings[wizardInfo.CurrentIndex];
                hasTC = curSetting.ReferenceChannel.HasThermocouple;

                if (curSetting.IsFirstOfUnitType)
                {
                    unit = comboUnit.SelectedItem as Unit;
                    var tempUnit = comboTempUnits.SelectedItem as Temperature;
                    // An empty ambient box gives 0.
                    var tempUnitValue = txtAmbient.Value.GetValueOrDefault();

                    // Settings match when their current unit has the same Type as the chosen one
                    // and the same thermocouple flag, so thermocouple and plain channels of one
                    // type are kept apart. Unit is set directly, so scale values are not
                    // converted.
                    foreach (var setting in wizardInfo.CalibrationSettings.Where(a => a.Setting.Unit.Type == unit.Type && a.ReferenceChannel.HasThermocouple == hasTC))
                    {
                        setting.Setting.Unit = unit;
                        setting.Setting.AmbientTemperature = tempUnitValue;
                        setting.Setting.AmbientTemperatureUnit = tempUnit;
                    }
                }

                // Range checking applies only to thermocouple channels that are not in gain/offset
                // mode, and only when the device's thermocouple type is a temperature.
                if (hasTC && !curSetting.IsGainOffset && wizardInfo.Device.ThermocoupleType.IsTemperature())
                {
                    var thermo = curSetting.ReferenceChannel as VelleNix.Channels.ThermocoupleChannel;
                    
                    // All four scale values must fall in range; if any one is out, the move is
                    // cancelled and the page stays put.
                    if (!(IsInRange(thermo, curSetting.Setting.ActualScale.High, curSetting.Setting.Unit, curSetting.Setting.AmbientTemperature, curSetting.Setting.AmbientTemperatureUnit) &&
                        IsInRange(thermo, curSetting.Setting.ActualScale.Low, curSetting.Setting.Unit, curSetting.Setting.AmbientTemperature, curSetting.Setting.AmbientTemperatureUnit) &&
                        IsInRange(thermo, curSetting.Setting.ExpectedScale.High, curSetting.Setting.Unit, curSetting.Setting.AmbientTemperature, curSetting.Setting.AmbientTemperatureUnit) &&
                        IsInRange(thermo, curSetting.Setting.ExpectedScale.Low, curSetting.Setting.Unit, curSetting.Setting.AmbientTemperature, curSetting.Setting.AmbientTemperatureUnit)))
                    {
                        e.Handled = true;
                        e.Cancel = true;

                        MessageBox.Show(LORRIRIA.Properties.WizardRes.ValuesOutOfRangeLongDesc, Properties.Resources.ValuesOutOfRange, MessageBoxButton.OK, MessageBoxImage.Hand);

                        return;
                    }
                }
            }

            // Example: with 3 settings and CurrentIndex 1, Next moves to 2 and stays on this page;
            // at index 2, Next falls through and the wizard leaves normally. Back at index 0
            // leaves the same way.
            if ((goingNext && wizardInfo.CurrentIndex < (wizardInfo.CalibrationSettings.Count - 1)) ||
                (goingBack && wizardInfo.CurrentIndex > 0))
            {
                e.Handled = true;
                e.Cancel = true;

                wizardInfo.CurrentIndex += (goingNext) ? 1 : -1;
                InitializePage();
            }
        }

        /// <summary>
        /// Checks if a voltage value is within the appropriate temperature range
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="value"></param>
        /// <param name="valUnit"></param>
        /// <param name="ambient"></param>
        /// <param name="ambientUnit"></param>
        /// <returns></returns>
        private bool IsInRange(VelleNix.Channels.ThermocoupleChannel channel, double value, Unit valUnit, double ambient, Unit ambientUnit)
        {
            // The value is converted to the channel's display unit by the voltage-only method, and
            // it is in range when it lies within the channel's range, both ends included.
            var temp = valUnit.Convert(value, channel.DisplayUnit, TemperatureConversionMethod.VoltageOnly, channel.ThermocoupleType, ambient, ambientUnit);

            return (temp >= channel.TemperatureRange.Minimum && temp <= channel.TemperatureRange.Maximum);
        }

        /// <summary>
        /// Updates the state of the buttons based on the validation state of the text boxes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Input_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // The expected boxes are revalidated without writing to the source; then the error
            // state of all four boxes decides both buttons.
            txtExpectedLow.BindingGroup.ValidateWithoutUpdate();
            txtExpectedHigh.BindingGroup.ValidateWithoutUpdate();

            NextButtonEnabled = BackButtonEnabled = !(Validation.GetHasError(txtExpectedLow) ||
                                                    Validation.GetHasError(txtExpectedHigh) ||
                                                    Validation.GetHasError(txtActualLow) ||
                                                    Validation.GetHasError(txtActualHigh));
        }

        /// <summary>
        /// Disables the buttons
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Input_Error(object sender, ValidationErrorEventArgs e)
        {
            // Any validation error turns off both buttons; only Input_SourceUpdated turns them
            // back on, and only once no box has an error.
            NextButtonEnabled = BackButtonEnabled = false;
        }
    }
}
