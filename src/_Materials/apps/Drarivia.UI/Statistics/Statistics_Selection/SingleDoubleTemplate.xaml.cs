/*
 * Uses the same unit-selection logic as the double-unit editor: AvailableUnits is a bindable list
 * with a null default, and a selection change writes the chosen unit into the
 * SingleUnitDoubleStatistic bound as DataContext.
 */
namespace LORRIRIA.Reports.Statistics.Statistics_Selection
{
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SingleDoubleTemplate.xaml
    /// </summary>
    public partial class SingleDoubleTemplate : UserControl
    {
        public static readonly DependencyProperty AvailableUnitsProperty =
            DependencyProperty.Register("AvailableUnits", typeof(ObservableCollection<VelleNix.Units.Unit>), typeof(SingleDoubleTemplate), new UIPropertyMetadata(null));

        public ObservableCollection<VelleNix.Units.Unit> AvailableUnits
        {
            get { return (ObservableCollection<VelleNix.Units.Unit>)GetValue(AvailableUnitsProperty); }
            set { SetValue(AvailableUnitsProperty, value); }
        }

        /// <summary>
        /// An empty AddedItems, as when the selection is cleared, leaves the statistic's unit
        /// untouched.
        /// </summary>
        private void unitSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                (this.DataContext as StatTypes.SingleUnitDoubleStatistic).Unit = e.AddedItems[0] as VelleNix.Units.Unit;
            }
        }
    }
}
