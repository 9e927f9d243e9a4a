/*
 * Copies, when constructed, the grid's visible rows and builds the column descriptions the grid
 * paginator prints. The row number and time go in ReoccurringProperties. Each visible channel
 * becomes one property in Properties, placed where the table currently shows its column.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Grid;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// The visible rows of a data table with its reading number, time and visible channels.
    /// </summary>
    public class GridPrintSource : IGridPrintSource<MTGridRow>
    {
        private readonly IList<MTGridRow> _dataObject;
        private readonly ReadOnlyCollection<PropertyDescription> _properties;
        private readonly ReadOnlyCollection<PropertyDescription> _reProperties;

        public GridPrintSource(MTGrid grid)
        {
            // Only rows marked Visible are kept, so rows hidden by the table's filter are not
            // printed; this is a snapshot taken once.
            _dataObject = grid.List.Where(a => a.Visibility == Visibility.Visible).ToList();

            _reProperties = new ReadOnlyCollection<PropertyDescription>(new List<PropertyDescription>
            {
                new PropertyDescription("RowNumber", "#", a => (a as MTDataGridRow)?.RowNumber),
                new PropertyDescription("Time", Resources.DateAndTime, a => (a as MTGridRow).Time, Helpers.GetDateTimeFormat())
            });

            // Each tuple pairs a sort position with a description; channels whose Visible flag is
            // off get no column at all.
            var properties = new List<Tuple<int, PropertyDescription>>();
            for (int i = 0; i < grid.Children.Count; i++)
            {
                var channel = grid.Children[i];
                if (!channel.Visible)
                    continue;

                // A per-iteration copy, so each lambda and the column search read their own
                // channel instead of the loop's final i.
                int index = i;
                // A channel with no matching column sorts by its own index. For example, with
                // channels 0, 1 and 2 shown at DisplayIndex 2, 0 and 1, the order becomes 1, 2, 0.
                var column = grid.Grid.Columns.OfType<TaggableDataGridTextColumn>().FirstOrDefault(c => c.Index == index);
                // A ValueStringFormat of "F2" gives the format "{0:F2}", and the binding path for
                // channel 1 is "Values[1].Value".
                properties.Add(Tuple.Create(column == null ? index : column.DisplayIndex, new PropertyDescription("Values[" + index + "].Value", grid.GetColumnHeaderString(index), // as the table heads it
                    a => (a as MTDataGridRow)?.Values[index]?.Value, "{0:" + channel.ValueStringFormat + "}")));
            }
            // OrderBy is stable, so two channels with the same position keep their channel order.
            _properties = new ReadOnlyCollection<PropertyDescription>(properties.OrderBy(p => p.Item1).Select(p => p.Item2).ToList()); // in the order the table shows its columns
        }

        public ReadOnlyCollection<PropertyDescription> Properties
        {
            get { return _properties; }
        }

        public ReadOnlyCollection<PropertyDescription> ReoccurringProperties
        {
            get { return _reProperties; }
        }

        public IList<MTGridRow> DataObject
        {
            get { return _dataObject; }
        }
    }
}
