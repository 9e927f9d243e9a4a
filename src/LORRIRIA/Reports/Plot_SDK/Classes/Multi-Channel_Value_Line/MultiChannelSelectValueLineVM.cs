using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using MTControls.ViewModels;
using MTControls.Helpers;
using LORRIRIA.Reports.DSViewStates;
using VelleNix.Units;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Class used to encapsulate the visible properties for a <see cref="MultiChannelCalculatedValueLine"/> in the GUI
    /// </summary>
    public class MultiChannelSelectValueLineVM : ChannelSelectValueLineVM, IDisposable
    {
        private readonly RelayCommand _selectSimilarCommand;
        private readonly RelayCommand _deselectAllCommand;

        public MultiChannelSelectValueLineVM(MultiChannelCalculatedValueLine item,
                                             ObservableCollection<DataGraphProvider> channels)
            : base(item, channels)
        {
            // Both commands are enabled only while at least one channel is selected.
            _selectSimilarCommand = new RelayCommand(DoSelectSimilar,
                                                     delegate { return ChannelsVM.SelectedItems.Count() > 0; });

            _deselectAllCommand = new RelayCommand(DoDeselectAll,
                                                   delegate { return ChannelsVM.SelectedItems.Count() > 0; });

            // Updates the item to have the appropriate selection
            foreach (DataGraphProvider channel in item.Channels)
            {
                // This runs before the SelectedItemChanged hook, so pre-selecting does not add
                // channels already in item.Channels a second time. Channels not in the list are
                // skipped.
                SelectedItemVM2<DataGraphProvider> svm = ChannelsVM.Items.FirstOrDefault(v => v.Item == channel);
                if (svm != null)
                    svm.IsSelected = true;
            }

            // Hook up to events and update initial values
            ChannelsVM.SelectedItemChanged += ChannelsVM_SelectedItemChanged;
            UpdateEnabled();
        }

        // Command to select all of the similar graphs to the selected channel
        public RelayCommand SelectSimilarCommand { get { return _selectSimilarCommand; } }

        // Command to deselect all of the channels
        public RelayCommand DeselectAllCommand { get { return _deselectAllCommand; } }

        /// <summary>
        /// Makes sure the item is updated with the associated channels. Also updates the IsEnabled property for each property
        /// </summary>
        private void ChannelsVM_SelectedItemChanged(object sender, SelectedItemChangedEventArgs<SelectedItemVM2<DataGraphProvider>> e)
        {
            MultiChannelCalculatedValueLine line = Item as MultiChannelCalculatedValueLine;
            if(e.Item.IsSelected)
            {
                // The constructor only accepts a MultiChannelCalculatedValueLine, so this cast
                // does not yield null.
                line.Channels.Add(e.Item.Item);
            }
            else
            {
                line.Channels.Remove(e.Item.Item);
            }

            UpdateEnabled();
        }

        /// <summary>
        /// Updates the IsEnabled property for each channel based on which items are currently selected
        /// </summary>
        private void UpdateEnabled()
        {
            // The first selected channel fixes the unit type. Channels of any other
            // ViewBaseUnit.Type are disabled, so only one unit type can be combined; with nothing
            // selected, all are enabled.
            SelectedItemVM2<DataGraphProvider> selected = ChannelsVM.Items.FirstOrDefault(a => a.IsSelected);
            if (selected == null)
            {
                foreach (SelectedItemVM2<DataGraphProvider> item in ChannelsVM.Items)
                    (item as DGPSelectEnableItemVM).IsEnabled = true;
            }
            else
            {
                ViewStateBase selected_view = selected.Item.View;
                foreach (SelectedItemVM2<DataGraphProvider> item in ChannelsVM.Items)
                {
                    ViewStateBase view = item.Item.View;
                    (item as DGPSelectEnableItemVM).IsEnabled = view.ViewBaseUnit.Type == selected_view.ViewBaseUnit.Type;
                }
            }
        }

        /// <summary>
        /// Selects all channels that have a matching unit to the selected channel
        /// </summary>
        protected void DoSelectSimilar(object obj)
        {
            SelectedItemVM2<DataGraphProvider> selected = ChannelsVM.SelectedItemVMs.FirstOrDefault(a => a.IsSelected);
            if(selected != null)
            {
                UnitType sensorUnitType = selected.Item.View.ViewBaseUnit.Type;
                // Only channels in the filtered ChannelsView are selected. Each selection goes
                // through SelectedItemChanged and is added to the line.
                foreach (DGPSelectEnableItemVM item in ChannelsView.Cast<DGPSelectEnableItemVM>().Where(a => a.Item.View.ViewBaseUnit.Type == sensorUnitType))
                    item.IsSelected = true;
            }
        }

        /// <summary>
        /// Deselects all channels
        /// </summary>
        protected void DoDeselectAll(object obj)
        {
            ChannelsVM.DeselectAll();
        }

        /// <summary>
        /// Disposes the object by unhooking from event handlers
        /// </summary>
        public void Dispose()
        {
            // Without unhooking, this view model would keep changing the line's Channels.
            ChannelsVM.SelectedItemChanged -= ChannelsVM_SelectedItemChanged;
        }
    }
}
