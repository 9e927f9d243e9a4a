/*
 * Builds a printable snapshot of a statistics grid: the constructor reads the rows currently
 * visible in the window's grid and defines one print column per statistic, plus a repeating
 * channel-name column. Rows and columns are fixed at construction, so later edits to the grid or
 * its statistics do not show up; build a new instance before each print.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

using LORRIRIA.Reports.Statistics;

namespace LORRIRIA.Reports.Grid
{
    public class StatsGridPrintSource : IGridPrintSource<StatisticsGridRow>
    {
        private MTStatisticsView _source;
        private IList<StatisticsGridRow> dataObject;
        private ReadOnlyCollection<PropertyDescription> _properties;
        private ReadOnlyCollection<PropertyDescription> _reProperties;

        public StatsGridPrintSource(MTStatisticsView sourceGrid)
        {
            this._source = sourceGrid;

            var properties = new List<PropertyDescription>();
            var sgv = CollectionViewSource.GetDefaultView((this._source.Content as StatisticsWindow).StatGrid.ItemsSource);
            // Enumerating the default collection view yields rows in the grid's current view
            // order, and rows whose Visible flag is false are dropped.
            this.dataObject = sgv.OfType<StatisticsGridRow>().Where(a => a.Visible).ToList();

            for (var i = 0; i < this._source.Statistics.Count; i++)
            {
                // Copies the loop counter so that each getter lambda captures its own index;
                // capturing i directly would make every getter use the value i has after the loop
                // ends.
                var index = i;
                properties.Add(new PropertyDescription("Stats[" + this._source.Statistics[index].UniqueName + "].Result", this._source.Statistics[index].Name, a => (a as StatisticsGridRow).Stats[this._source.Statistics[index].UniqueName] != null ? (a as StatisticsGridRow).Stats[this._source.Statistics[index].UniqueName].Result : null, null));
            }

            var reProperties = new List<PropertyDescription>();
            reProperties.Add(new PropertyDescription("Name", LORRIRIA.Properties.Resources.ChannelName, a => (a as StatisticsGridRow).Name, null));

            this._properties = new ReadOnlyCollection<PropertyDescription>(properties);
            this._reProperties = new ReadOnlyCollection<PropertyDescription>(reProperties);
        }

        public ReadOnlyCollection<PropertyDescription> Properties
        {
            get
            {
                return this._properties;
            }
        }

        public ReadOnlyCollection<PropertyDescription> ReoccurringProperties
        {
            get
            {
                return this._reProperties;
            }
        }

        public IList<StatisticsGridRow> DataObject
        {
            get
            {
                return this.dataObject;
            }
        }
    }
}
