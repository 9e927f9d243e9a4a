/*
 * Holds a unit and a minimum and maximum for one vertical scale. Each property raises a change
 * notice only when the assigned value differs from the current one.
 */
using System;
using VelleNix.Units;
using MTCommon;

namespace LORRIRIA.Reports.Graph
{
    public sealed class VerticalScaleInfo : NotifyPropertyChangedBase
    {
        private Unit _unit;
        /// <summary>
        /// The constructor sets the fields directly, so the starting values raise no notices.
        /// </summary>
        public VerticalScaleInfo(Unit unit, double min, double max)
        {
            this._unit = unit;
            this._min = min;
            this._max = max;
        }
        public Unit Unit
        {
            get { return this._unit; }
            set
            {
                if (this._unit != value)
                {
                    this._unit = value;
                    base.OnPropertyChanged("Unit");
                }
            }
        }

        private double _min;
        public double Min
        {
            get { return this._min; }
            set
            {
                // double.Equals treats NaN as equal to NaN, so assigning NaN again raises no
                // notice; Max behaves the same way.
                if (!this._min.Equals(value))
                {
                    this._min = value;
                    base.OnPropertyChanged("Min");
                }
            }
        }

        private double _max;
        public double Max
        {
            get { return this._max; }
            set
            {
                if (!this._max.Equals(value))
                {
                    this._max = value;
                    base.OnPropertyChanged("Max");
                }
            }
        }
    }
}
