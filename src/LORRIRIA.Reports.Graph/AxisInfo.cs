/*
 * Holds the parts of one vertical axis together with the lines drawn on it, all set once by the
 * constructor except the display unit. Changing the display unit raises notices for both it and
 * its label text, so a bound axis title follows; the base unit stays fixed.
 */
using System.Collections.Generic;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using VelleNix.Units;
using MTCommon;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// A vertical axis of a graph: the plotter laid over the chart for one unit, its axis, title and navigation,
    /// and the lines drawn on it.
    /// </summary>
    public class AxisInfo : NotifyPropertyChangedBase
    {
        private Unit _displayUnit;

        public AxisInfo(Unit baseUnit, Unit displayUnit, DependentPlotter plotter, NumericAxis axis, VerticalAxisTitle title, AxisNavigation navigation)
        {
            BaseUnit = baseUnit;
            _displayUnit = displayUnit;
            Plotter = plotter;
            Axis = axis;
            Title = title;
            Navigation = navigation;
            Providers = new List<DataGraphProvider>();
        }

        public Unit BaseUnit { get; private set; }

        public Unit DisplayUnit
        {
            get { return _displayUnit; }
            set
            {
                if (_displayUnit == value)
                    return;
                _displayUnit = value;
                OnPropertyChanged("DisplayUnit");
                // DisplayUnitString is derived from the unit, so its notice is raised too or a
                // binding would keep the old label.
                OnPropertyChanged("DisplayUnitString");
            }
        }

        /// <summary>
        /// The axis title's text.
        /// </summary>
        public string DisplayUnitString
        {
            // With no display unit the title is empty.
            get { return _displayUnit == null ? string.Empty : _displayUnit.Label; }
        }

        public DependentPlotter Plotter { get; private set; }
        public NumericAxis Axis { get; private set; }
        public VerticalAxisTitle Title { get; private set; }
        public AxisNavigation Navigation { get; private set; }
        public List<DataGraphProvider> Providers { get; private set; }

        public MTNumericTicksProvider TicksProvider
        {
            // Null when the axis control's ticks provider is of another type.
            get { return Axis.AxisControl.TicksProvider as MTNumericTicksProvider; }
        }
    }
}
