/*
 * Editor view model for a channel that takes several dataset channels. It shows every report
 * channel as a checkable, enableable item and keeps the checks in step with the channel's
 * datasets. Checking or unchecking an item calls AddDataset or RemoveDataset through the
 * SelectedItemChanged handler. UpdateEnabled then disables items that don't match the first
 * checked one, or that would exceed MaxAllowedChannels.
 */
using MTCommon;
using MTControls.Helpers;
using MTControls.ViewModels;
using LORRIRIA.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace LORRIRIA.Reports.DSViewStates
{
        public class MultiChannelMathChannelVM : MathChannelVM<DSViewStateMultiMathChannel>
        {
            /// <summary>
            /// True while the view model sets checks itself. The change handler then returns at
            /// once and leaves the channel untouched.
            /// </summary>
            private bool _isUpdating;
            private SelectedEnableItemCollectionVM _availableChannels;
            private RelayCommand _addAllCommand;
            private RelayCommand _removeAllCommand;
            public MultiChannelMathChannelVM(DSViewStateMultiMathChannel mathChannel, IEnumerable<DatasetViewState> channels) : base(mathChannel, channels)
            {
                AvailableChannels = new SelectedEnableItemCollectionVM(new Collection<DatasetViewState>(ReportChannels.ToList()));
                AvailableChannels.SelectedItemChanged += AvailableChannels_SelectedItemChanged;
                // The handler is already subscribed, so this flag keeps the initial checks, read
                // from the channel's own datasets, from being added again.
                _isUpdating = true;
                foreach (var item in AvailableChannels.SelectableItems)
                {
                    item.IsSelected = MathChannel.HasDataset(item.Item.Dataset, item.Item.ChannelIndex);
                }
                UpdateEnabled();
                _isUpdating = false;

                AddAllCommand = new RelayCommand(val =>
                {
                    // The first checked item's sensor unit type is the reference. Every item of
                    // that type is checked until MaxAllowedChannels is reached, and each check
                    // adds its dataset through the handler. Example: with a maximum of 4, A
                    // checked and B to E of the same type, B, C and D get checked and the loop
                    // breaks at E with 4 checked.
                    SelectedItemVM<DatasetViewState> selected = AvailableChannels.SelectableItems.FirstOrDefault(a => a.IsSelected);
                    if (selected == null)
                    {                        
                        return;
                    }
                    foreach (var selectableItem in AvailableChannels.SelectableItems.Where(i => i.Item.Channel.SensorUnit.Type == selected.Item.Channel.SensorUnit.Type))
                    {
                        if (AvailableChannels.SelectableItems.Count(a => a.IsSelected) >= MathChannel.MaxAllowedChannels)
                        {                            
                            break;
                        }
                        selectableItem.IsSelected = true;
                    }
                }, val => AvailableChannels.SelectableItems.Count(a => a.IsSelected) > 0 && MathChannel != null && AvailableChannels.SelectableItems.Count(a => a.IsSelected) < MathChannel.MaxAllowedChannels);

                // Each uncheck reaches the handler, which removes that dataset from the channel.
                RemoveAllCommand = new RelayCommand(val=> {                   
                    foreach (var selectableItem in AvailableChannels.SelectableItems)
                    {
                        selectableItem.IsSelected = false;
                    }
                }, val => AvailableChannels.SelectableItems.Any(a => a.IsSelected));
            }

        #region Properties
        public SelectedEnableItemCollectionVM AvailableChannels
        {
            get
            {
                return _availableChannels;
            }
            set
            {
                if (AvailableChannels == value)
                {
                    return;
                }
                _availableChannels = value;
                OnPropertyChanged(nameof(AvailableChannels));
            }
        }
        public RelayCommand AddAllCommand
        {
            get
            {
                return _addAllCommand;
            }
            private set
            {
                _addAllCommand = value;
            }
        }
        public RelayCommand RemoveAllCommand
        {
            get
            {
                return _removeAllCommand;
            }
            private set
            {
                _removeAllCommand = value;
            }
        }
        #endregion

        #region Methods
        private void AvailableChannels_SelectedItemChanged(object sender, SelectedItemChangedEventArgs<SelectedItemVM<DatasetViewState>> e)
        {
            if (_isUpdating)
            {
                return;
            }
            if (e.Item.IsSelected)
            {
                try
                {
                    if (!MathChannel.HasDataset(e.Item.Item.Dataset, e.Item.Item.ChannelIndex))
                    {
                        MathChannel.AddDataset(e.Item.Item.Dataset, e.Item.Item.ChannelIndex);
                    }
                }
                catch (MathChannelException ex)
                {
                    // AddDataset rejected the channel. The item is unchecked with the flag set so
                    // the handler won't call RemoveDataset for a dataset never added, and the
                    // previous flag value is then restored.
                    MessageBox.Show(ex.Message);
                    bool old = _isUpdating;
                    _isUpdating = true;
                    e.Item.IsSelected = false;
                    _isUpdating = old;
                }
            }
            else
            {
                MathChannel.RemoveDataset(e.Item.Item.Dataset, e.Item.Item.ChannelIndex);
            }
            // Runs after every user change, including a rejected one, so enabled states follow the
            // current checks.
            UpdateEnabled();
        }

        private void UpdateEnabled()
        {
            // With nothing checked every item is enabled. Otherwise the first checked item is the
            // reference.
            var selected = AvailableChannels.SelectableItems.FirstOrDefault(a => a.IsSelected);
            DatasetViewState selectedChannel;
            if (selected == null)
            {
                foreach (var item in AvailableChannels.SelectableItems)
                {
                    (item as SelectedEnableItemVM).IsEnabled = true;
                }
                return;
            }
            else
            {
                selectedChannel = selected.Item;
                foreach (var item in AvailableChannels.SelectableItems)
                {
                    // An item stays enabled when its ViewBaseUnit type matches the reference's and
                    // its unit either equals the reference's or, for a RateUnit, is matched by any
                    // RateUnit. Unchecked items also need the checked count below
                    // MaxAllowedChannels. Example: with a maximum of 2 and 2 checked, the checked
                    // items stay enabled so they can be cleared, while unchecked matching items
                    // are disabled.
                    var i = item.Item;
                    (item as SelectedEnableItemVM).IsEnabled = i.ViewBaseUnit.Type == selectedChannel.ViewBaseUnit.Type && ((i.Unit is VelleNix.Units.RateUnit) ? selectedChannel.Unit is VelleNix.Units.RateUnit : i.Unit == selectedChannel.Unit)
                        && (item.IsSelected ? true : AvailableChannels.SelectableItems.Count(a => a.IsSelected) < MathChannel.MaxAllowedChannels);
                }
            }
        }
        #endregion
    }
}
