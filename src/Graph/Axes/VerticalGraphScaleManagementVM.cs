/*
 * Builds one vertical scale entry per visible graph axis that has at least one data provider. For
 * each such axis it works out the units the user may pick. It also turns the plotter's visible Y
 * bounds from normalised values back into display-unit values. The first entry is selected at the
 * end, and SelectedItem raises a change notice only when a different entry is set.
 */
using System.Linq;
using VelleNix;
using VelleNix.Units;
using LORRIRIA.Reports;
using System.Collections.ObjectModel;
using LORRIRIA.Properties;
using LORRIRIA.Reports.DSViewStates;
using System.Collections.Generic;
using System;

namespace LORRIRIA.Reports.Graph
{
    public sealed class VerticalGraphScaleManagementVM : MTCommon.NotifyPropertyChangedBase, ISelectedItem<VerticalScaleInfoVM>
    {
        private readonly MTGraph _graph;
        private readonly bool _isEnabled;
        private VerticalScaleInfoVM _selectedItem;
        private readonly ObservableCollection<VerticalScaleInfoVM> _items = new ObservableCollection<VerticalScaleInfoVM>();

        #region Constructor
        public VerticalGraphScaleManagementVM(MTGraph graph, bool enabled)
        {
            this._graph = graph;
            this._isEnabled = enabled;

            foreach (AxisInfo info in graph.Axes.Where(a => a.Plotter.Visibility == System.Windows.Visibility.Visible))
            {
                // This only checks that the axis has a provider; axes without one get no entry.
                var hasProvider = info.Providers.ListFirstOrDefault();

                if (hasProvider != null)
                {
                    VelleNix.Units.Unit baseUnit = info.BaseUnit;
                    VelleNix.Units.Unit displayUnit = info.DisplayUnit;

                    IEnumerable<Unit> units;
                    // Temperature axes whose dataset devices all have a thermocouple type for
                    // which IsTemperature is false are offered every temperature unit. Other axes
                    // get the conversions of their base unit. All is true on an empty sequence, so
                    // a temperature axis with no DatasetViewState among its providers also takes
                    // the first branch.
                    if (baseUnit.Type == UnitType.Temperature && info.Providers.Select(a => a.View).OfType<DatasetViewState>().All(a => !a.Dataset.Device.ThermocoupleType.IsTemperature()))
                    {
                        units = Unit.GetUnitsByType(baseUnit.Type);
                    }
                    else
                    {
                        units = baseUnit.AllConversionsEU();
                    }

                    double vMin, vMax;
                    // The plotter bounds go through the normaliser keyed by the display unit's
                    // base, which gives values in display units.
                    vMin = this._graph.Normaliser[displayUnit.Base].Denormalise(info.Plotter.Visible.YMin);
                    vMax = this._graph.Normaliser[displayUnit.Base].Denormalise(info.Plotter.Visible.YMax);

                    var scaleInfo = new VerticalScaleInfo(displayUnit, vMin, vMax);

                    this._items.Add(new VerticalScaleInfoVM(scaleInfo, info, units));
                }
            }
            // Null when no axis qualified.
            SelectedItem = this.Items.FirstOrDefault();
        }
        #endregion

        public bool IsEnabled { get { return this._isEnabled; } }

        public VerticalScaleInfoVM SelectedItem
        {
            get
            {
                return this._selectedItem;
            }
            set
            {
                if (this._selectedItem != value)
                {
                    this._selectedItem = value;
                    base.OnPropertyChanged("SelectedItem");
                }
            }
        }

        public ObservableCollection<VerticalScaleInfoVM> Items
        {
            get
            {
                return this._items;
            }
        }
    }
}
