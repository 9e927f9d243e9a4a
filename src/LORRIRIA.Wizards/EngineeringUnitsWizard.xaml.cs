using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Controls.Wizard;
using Drarivia;
using VelleNix;
using VelleNix.Units;

namespace LORRIRIA.Wizards
{
    /// <summary>
    /// Creates an engineering unit, picks the units found on devices, or applies units to a device's channels.
    /// </summary>
    public partial class EngineeringUnitsWizard : Window
    {
        /// <summary>
        /// Creates an engineering unit from a reference unit, its scale, description and label.
        /// </summary>
        public EngineeringUnitsWizard()
        {
            InitializeComponent();
            SetUpCreation();
        }

        private void SetUpCreation()
        {
            KeepPages(ReferenceUnitPage, EngineeringUnitCreationPage, EngineeringUnitDescPortPage);
            lstReferenceUnits.ItemsSource = Unit.GetUnitsByType(UnitType.Flow).Concat(Unit.GetUnitsByType(UnitType.Level))
                .Concat(new Unit[] { Pulse.Instance, State.Instance, PSIA.Instance }).ToList();
            lstReferenceUnits.SelectedIndex = 0;
            wizard.Tag = new EngineeringUnitModel();
        }

        /// <summary>
        /// Picks engineering units from the channels of devices.
        /// </summary>
        public EngineeringUnitsWizard(ObservableCollection<Device> devices)
        {
            InitializeComponent();
            var model = new EngineeringUnitModelAdvanced(devices);
            if (model.Units.Count == 0)
            {
                SetUpCreation(); // no unit on the loggers to pick: one is made, as without loggers
                return;
            }
            KeepPages(DeviceUnitsPage);
            lstDeviceUnits.ItemsSource = model.Units;
            wizard.Tag = model;
        }

        /// <summary>
        /// Applies engineering units to the channels of a device and writes them to it.
        /// </summary>
        public EngineeringUnitsWizard(Device device)
        {
            InitializeComponent();
            KeepPages(ApplyUnitsPage);
            AvailableUnits = Preferences.EngineeringUnits;
            var model = new EngineeringUnitWizardInfoModel { Device = device };
            model.SetEngineeringUnits(device.Channels.Select((c, i) => new EngineeringUnitModel { ReferenceChannel = c, ChannelNumber = i, Unit = c.EngineeringUnit }).ToList());
            lstChannelUnits.ItemsSource = model.GetEngineeringUnits();
            wizard.Tag = model;
        }

        /// <summary>
        /// The engineering units a channel may be given.
        /// </summary>
        public IEnumerable<EngineeringUnit> AvailableUnits { get; private set; }

        private void KeepPages(params WizardPage[] pages)
        {
            foreach (var page in wizard.Items.OfType<WizardPage>().Except(pages).ToList())
            {
                wizard.Items.Remove(page);
            }
        }

        private void ReferenceUnitPage_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            var reference = lstReferenceUnits.SelectedItem as Unit;
            if (reference == null)
            {
                e.Cancel = true;
                return;
            }

            var model = (EngineeringUnitModel)wizard.Tag;
            if (model.Unit == null || model.Unit.ReferenceUnit.Type != reference.Type)
            {
                model.Unit = new EngineeringUnit(reference, false) { Description = string.Empty, Label = string.Empty };
            }
            else
            {
                model.Unit.ReferenceUnit = reference; // back and another unit of the same kind: the points typed stay
            }
        }

        private void wizard_Finish(object sender, RoutedEventArgs e)
        {
            var fromDevices = wizard.Tag as EngineeringUnitModelAdvanced;
            var toDevice = wizard.Tag as EngineeringUnitWizardInfoModel;

            if (fromDevices != null)
            {
                fromDevices.selectedUnits.AddRange(lstDeviceUnits.SelectedItems.Cast<EngineeringUnitModel>());
            }
            else if (toDevice != null)
            {
                var chosen = toDevice.GetEngineeringUnits().Where(a => AvailableUnits.Contains(a.Unit)).ToList(); // a channel left on the logger's blank unit is not given it
                if (chosen.Count == 0)
                {
                    MessageBox.Show(Properties.Resources.EngineeringUnitMustBeSelectedMessage, Properties.Resources.EngineeringUnitMustBeSelectedTitle);
                    return;
                }
                var settings = toDevice.Device.Clone();
                foreach (var channel in chosen)
                {
                    settings.Channels[channel.ChannelNumber].EngineeringUnit = channel.Unit;
                }
                settings.EngineeringUnitStatus.Enabled = true;

                try
                {
                    toDevice.Device.WriteSettings(settings);
                    Security.Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.ModifiedSettingsOnDeviceFormat, toDevice.Device.SerialNumber, toDevice.Device.ID));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Properties.Resources.UnableToWriteSettings);
                    return;
                }
            }

            DialogResult = true;
        }
    }
}
