using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix.Units;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Maps the values of each unit shown in a graph onto 0..1, so that all its axes share one vertical range:
    /// a value v is plotted at (v - Offset) / Gain.
    /// </summary>
    public sealed class GraphDatasetNormaliser
    {
        private readonly MTGraph _graph;
        private readonly Dictionary<UnitBase, UnitNormalisation> _units = new Dictionary<UnitBase, UnitNormalisation>();

        public GraphDatasetNormaliser(MTGraph graph)
        {
            _graph = graph;
        }

        public event EventHandler<GraphRangeChangedEventArgs> Changed;

        public UnitNormalisation this[UnitBase unitBase]
        {
            get { return _units[unitBase]; }
        }

        public bool ContainsUnit(Unit unit)
        {
            return unit != null && _units.ContainsKey(unit.Base);
        }

        /// <summary>
        /// The smallest resolution step of any unit, in plotted (normalised) units.
        /// </summary>
        public double GetMinResolution()
        {
            return _units.Count == 0 ? 0.001 : _units.Values.Min(a => a.Resolution / a.Gain);
        }

        /// <summary>
        /// Takes the range of the unit again from the graph's lines in that unit; raises <see cref="Changed"/> when it moved.
        /// </summary>
        public void Update(Unit unit)
        {
            var views = _graph.Providers.Select(a => a.View).Where(a => a.Unit != null && a.Unit.Base == unit.Base && a.Values.Count > 0).ToList();
            if (views.Count == 0)
            {
                if (!_units.ContainsKey(unit.Base))
                    _units[unit.Base] = new UnitNormalisation(0, 1, Math.Pow(10, -unit.RoundDigits));
                return;
            }

            double min = views.Min(a => a.Range.Minimum);
            double max = views.Max(a => a.Range.Maximum);
            double resolution = views.Min(a => a.Resolution > 0 ? a.Resolution : Math.Pow(10, -a.Precision));
            if (max - min < resolution)
            {
                min -= resolution;
                max += resolution;
            }

            var updated = new UnitNormalisation(min, max - min, resolution);
            UnitNormalisation current;
            if (_units.TryGetValue(unit.Base, out current) && current.Equals(updated))
                return;
            _units[unit.Base] = updated;
            foreach (var provider in _graph.Providers.Where(a => a.View.Unit != null && a.View.Unit.Base == unit.Base).ToList())
            {
                _graph.UpdateTicks(provider); // its axis is labelled, and the lines already drawn in the unit are drawn again, on its new range
                provider.Refresh();
            }
            Changed?.Invoke(this, new GraphRangeChangedEventArgs(unit));
        }
    }

    /// <summary>
    /// The normalisation of one unit: shown = plotted * Gain + Offset.
    /// </summary>
    public struct UnitNormalisation
    {
        public UnitNormalisation(double offset, double gain, double resolution)
        {
            Offset = offset;
            Gain = gain;
            Resolution = resolution;
        }

        public double Offset { get; private set; }
        public double Gain { get; private set; }
        public double Resolution { get; private set; }

        public double Normalise(double value)
        {
            return (value - Offset) / Gain;
        }

        public double Denormalise(double value)
        {
            return value * Gain + Offset;
        }
    }
}
