/*
 * DataGrid text column that holds a shared TimeDeltaSyncObject as a dependency property; after
 * that object changes, Refresh raises the column's Width and Binding notifications so its cells
 * update.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Reports.Grid
{
    public class TimeDeltaColumn : DataGridTextColumn
    {
        public static readonly DependencyProperty TimeSyncProperty = DependencyProperty.Register("TimeSync", typeof(TimeDeltaSyncObject), typeof(TimeDeltaColumn), new PropertyMetadata(null));

        public TimeDeltaSyncObject TimeSync
        {
            get { return (TimeDeltaSyncObject)GetValue(TimeSyncProperty); }
            set { SetValue(TimeSyncProperty, value); }
        }

        public void Refresh()
        {
            this.NotifyPropertyChanged("Width");
            this.NotifyPropertyChanged("Binding"); // the cells show the deltas from the new epoch
        }
    }
}
