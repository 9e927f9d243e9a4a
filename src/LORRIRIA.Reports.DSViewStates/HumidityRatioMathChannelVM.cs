/*
 * Lets the user pick the dry-bulb, wet-bulb and pressure inputs of a humidity ratio math channel
 * from the report's channels, and writes each pick into dataset slot 0, 1 or 2 of that channel.
 * Temperatures come either from hand-picked channels or from an LCS-model device whose channel
 * indices 0 and 1 are used. Pressure comes either from a channel or from a value. The constructor
 * rebuilds the picks from the slots the math channel already holds, and falls back to Channels or
 * Value when a saved input is no longer among the report channels.
 */
using VelleNix;
using VelleNix.Units;
using Model = VelleNix.Device.DeviceModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace LORRIRIA.Reports.DSViewStates
{
    public class HumidityRatioMathChannelVM : MathChannelVM<HumidityRatioMathChannel>
    {
        #region Constructor and fields

        public HumidityRatioMathChannelVM(HumidityRatioMathChannel mathChannel, IEnumerable<DatasetViewState> channels) : base(mathChannel, channels)
        {
            // Each list gets its own CollectionViewSource over the same ReportChannels, so each
            // has its own filter, grouping and current item; the shared default view would tie
            // them together.
            DryBulbChannelsView = new CollectionViewSource { Source = ReportChannels }.View;
            WetBulbChannelsView = new CollectionViewSource { Source = ReportChannels }.View;
            PressureChannelsView = new CollectionViewSource { Source = ReportChannels }.View;

            DryBulbChannelsView.GroupDescriptions.Add(new PropertyGroupDescription(DSViewStateStrings.DeviceItem));
            WetBulbChannelsView.GroupDescriptions.Add(new PropertyGroupDescription(DSViewStateStrings.DeviceItem));
            PressureChannelsView.GroupDescriptions.Add(new PropertyGroupDescription(DSViewStateStrings.DeviceItem));

            DryBulbChannelsView.Filter = TemperatureChannels_Filter;
            WetBulbChannelsView.Filter = TemperatureChannels_Filter;
            
            PressureChannelsView.Filter = PressureChannels_Filter;

            IEnumerable<Device> devices = ReportChannels.Select(a => a.Dataset).Distinct().Select(a => a.Device);

            // Only LCS-model devices can be chosen as a temperature source; the list is built once
            // here and not updated later.
            LCSDevices = devices.Where(a => a.ModelInformation.Model == Model.LCS).ToList();

            // A unit is offered for pressure when its type is Pressure or when it can convert to
            // Pressure.
            PressureUnitsView = CollectionViewSource.GetDefaultView(Unit.AllUnits.Where(a =>
            { 
                if (a.Type == UnitType.Pressure)
                { 
                    return true;
                }

                return a.ConversionTypes.Contains(UnitType.Pressure); 
            }).ToList());

            PressureUnitsView.GroupDescriptions.Add(new PropertyGroupDescription(DSViewStateStrings.HistoricalUnits));

            // The backing fields are set directly rather than through the setters, which would
            // write the slots back and refresh views during construction; this indexes Datasets
            // and ChannelIndices at 0 and 1, so both must have at least two entries.
            _selectedDryBulbChannel = DryBulbChannelsView.OfType<DatasetViewState>().FirstOrDefault(ds => ds.Dataset == MathChannel.Datasets[0] && ds.ChannelIndex == MathChannel.ChannelIndices[0]);
            _selectedWetBulbChannel = DryBulbChannelsView.OfType<DatasetViewState>().FirstOrDefault(ds => ds.Dataset == MathChannel.Datasets[1] && ds.ChannelIndex == MathChannel.ChannelIndices[1]);
            
            if (MathChannel.TemperatureSource == TemperatureSource.LCS)
            {
                // The device is taken from the dry-bulb channel, or from the wet-bulb channel if
                // there is no dry-bulb one; if neither is found, LCS mode cannot be restored and
                // the source drops back to Channels.
                _selectedLCSDevice = _selectedDryBulbChannel?.Dataset.Device ?? _selectedWetBulbChannel?.Dataset.Device;

                if (_selectedLCSDevice == null)
                {
                    MathChannel.TemperatureSource = TemperatureSource.Channels;
                }
            }

            if (MathChannel.PressureSource == PressureSource.Channel)
            {
                // This searches all ReportChannels, not the filtered pressure view; if nothing
                // matches slot 2, the source drops back to Value.
                _selectedPressureChannel = ReportChannels.FirstOrDefault(ds => ds.Dataset == MathChannel.Datasets[2] && ds.ChannelIndex == MathChannel.ChannelIndices[2]);

                if (_selectedPressureChannel == null)
                {
                    MathChannel.PressureSource = PressureSource.Value;
                }
            }
        } 
        #endregion

        #region IView's and properties

        public ICollectionView DryBulbChannelsView { get; }

        public ICollectionView WetBulbChannelsView { get; }

        public ICollectionView PressureChannelsView { get; }

        public ICollectionView PressureUnitsView { get; }

        public IEnumerable<Device> LCSDevices { get; }

        public TemperatureSource TemperatureSource
        {
            get { return MathChannel.TemperatureSource; }
            set
            {
                if (MathChannel.TemperatureSource == value) return;

                MathChannel.TemperatureSource = value;

                // On switching to LCS, the dry-bulb and wet-bulb picks are replaced at once from
                // the current device, or cleared if no device is selected.
                if (value == TemperatureSource.LCS)
                {
                    UpdateTemperatureChannelsFromDevice();
                }

                OnPropertyChanged(DSViewStateStrings.TemperatureSource);
            }
        }

        public PressureSource PressureSource
        {
            get { return MathChannel.PressureSource; }
            set
            {
                if (MathChannel.PressureSource == value) return;
                // Slot 2 is written before PressureSource changes, so the channel and its slot
                // agree when listeners are told. _selectedPressureChannel is kept on switching to
                // Value, so switching back restores the same channel (index -1 if there is none).
                if (value == PressureSource.Channel)
                {
                    MathChannel.AssignDataset(_selectedPressureChannel?.Dataset, _selectedPressureChannel?.ChannelIndex ?? -1, 2);
                }
                else
                {
                    MathChannel.ClearDataset(2);
                }

                MathChannel.PressureSource = value;
                OnPropertyChanged(DSViewStateStrings.PressureSource);
            }
        }

        private DatasetViewState _selectedDryBulbChannel;
        public DatasetViewState SelectedDryBulbChannel
        {
            get
            {
                return _selectedDryBulbChannel;
            }
            set
            {
                if (Equals(_selectedDryBulbChannel, value)) return;
                _selectedDryBulbChannel = value;
                OnPropertyChanged(DSViewStateStrings.SelectedDryBulbChannel);
                WetBulbChannelsView.Refresh();
                
                // Slot 0 holds the dry-bulb input; clearing the pick stores a null dataset with
                // index -1.
                MathChannel.AssignDataset(_selectedDryBulbChannel?.Dataset, _selectedDryBulbChannel?.ChannelIndex ?? -1, 0);
            }
        }

        private DatasetViewState _selectedWetBulbChannel;
        public DatasetViewState SelectedWetBulbChannel
        {
            get
            {
                return _selectedWetBulbChannel;
            }
            set
            {
                if (Equals(_selectedWetBulbChannel, value)) return;
                _selectedWetBulbChannel = value;
                OnPropertyChanged(DSViewStateStrings.SelectedWetBulbChannel);
                DryBulbChannelsView.Refresh();
                
                // Slot 1 holds the wet-bulb input, with the same null handling as slot 0.
                MathChannel.AssignDataset(_selectedWetBulbChannel?.Dataset, _selectedWetBulbChannel?.ChannelIndex ?? -1, 1);
            }
        }

        private DatasetViewState _selectedPressureChannel;
        public DatasetViewState SelectedPressureChannel
        {
            get { return _selectedPressureChannel; }
            set
            {
                // Picks are ignored unless the pressure source is Channel, so the binding cannot
                // change slot 2 while a value is in use.
                if (Equals(_selectedPressureChannel, value) || MathChannel.PressureSource != PressureSource.Channel) return;

                _selectedPressureChannel = value;
                OnPropertyChanged(DSViewStateStrings.SelectedPressureChannel);

                MathChannel.AssignDataset(_selectedPressureChannel?.Dataset, _selectedPressureChannel?.ChannelIndex ?? -1, 2);
            }
        }

        private Device _selectedLCSDevice;
        public Device SelectedLCSDevice
        {
            get { return _selectedLCSDevice; }
            set
            {
                // Picks are ignored unless the source is LCS; otherwise they would overwrite the
                // hand-picked temperature channels.
                if (Equals(_selectedLCSDevice, value) || MathChannel.TemperatureSource != TemperatureSource.LCS) return;
                _selectedLCSDevice = value;
                OnPropertyChanged(DSViewStateStrings.SelectedLCSDevice);

                UpdateTemperatureChannelsFromDevice();
            }
        }
        #endregion

        #region Methods

        private static bool TemperatureChannels_Filter(object item)
        {
            var channel = item as DatasetViewState;
            // A channel counts as a temperature channel when its base unit can convert to
            // Temperature; items of any other type are rejected.
            return channel != null && channel.ViewBaseUnit.ConversionTypes.Contains(UnitType.Temperature);
        }

        private static bool PressureChannels_Filter(object item)
        {
            var channel = item as DatasetViewState;
            // The test uses the unit's own type, not its conversion types. An item of another type
            // is tested as default(UnitType).
            return new[] { UnitType.Pressure, UnitType.DifferentialPressure }.Contains(channel?.ViewBaseUnit.Type ?? default(UnitType));
        }

        /// <summary>
        /// The setters are used so that slots 0 and 1 are written and the views refreshed. For
        /// example, a device with only channel index 0 in the report gets that channel as dry-bulb,
        /// and null with index -1 as wet-bulb.
        /// </summary>
        private void UpdateTemperatureChannelsFromDevice()
        {
            if (_selectedLCSDevice != null)
            {
                SelectedDryBulbChannel = ReportChannels.FirstOrDefault(c => c.ChannelIndex == 0 && c.Dataset.Device == _selectedLCSDevice);
                SelectedWetBulbChannel = ReportChannels.FirstOrDefault(c => c.ChannelIndex == 1 && c.Dataset.Device == _selectedLCSDevice);
            }
            else
            {
                SelectedWetBulbChannel = null;
                SelectedDryBulbChannel = null;
            }
        }

        #endregion
    }
}
