/*
 * View model for a vertical axis scale: edits the Min, Max and Unit of a VerticalScaleInfo and
 * offers a list of selectable units. It keeps a reference copy of the range (_fromMin, _fromMax in
 * _fromUnit) that unit switches convert from. When a new unit is selected, UpdateUnitValues
 * converts the reference range into it and writes Min and Max with _isManuallyUpdating set, so the
 * setters neither convert nor re-base the reference. Direct edits to Min or Max convert the typed
 * value back into the reference unit, or re-base the reference when no conversion exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VelleNix.Units;
using MTCommon;
using MTCommon.Extensions;

namespace LORRIRIA.Reports.Graph
{
    public sealed class VerticalScaleInfoVM : NotifyPropertyChangedBase, ISelectedItem<Unit>
    {
        private AxisInfo _axis;
        private Unit _fromUnit;
        private double _fromMin;
        private double _fromMax;

        /// <summary>
        /// Taken from the axis once at construction; only used to report UnitType.
        /// </summary>
        private Unit _baseUnit;

        private readonly ObservableCollection<Unit> _availableUnits; 
        private readonly VerticalScaleInfo _scale;
        /// <summary>
        /// Set only for the duration of UpdateUnitValues to tell the Min and Max setters that the
        /// write is a conversion, not a user edit.
        /// </summary>
        private bool _isManuallyUpdating;

        public VerticalScaleInfoVM(VerticalScaleInfo scale, AxisInfo axis, IEnumerable<Unit> availableUnits)
        {
            _axis = axis;
            _baseUnit = _axis.BaseUnit;
            _fromUnit = scale.Unit;
            _scale = scale;
            _fromMin = scale.Min;
            _fromMax = scale.Max;
            _availableUnits = new ObservableCollection<Unit>(availableUnits);
        }

        public string Title
        {
            get
            {
                // With no unit selected, the title shows an empty unit label.
                string unit = string.Empty;
                if (SelectedItem != null)
                {
                    unit = SelectedItem.Label;
                }
                return string.Format(ch.A(-1120512068), UnitType.GetDescription(), unit);
            }
        }

        internal AxisInfo Axis
        {
            get
            {
                return _axis;
            }
        }

        public UnitType UnitType
        {
            get
            {
                if (_baseUnit != null)
                {
                    return _baseUnit.Type;   
                }
                // Without a base unit the type falls back to the enum default.
                return default(UnitType);
            }
        }

        public double Min
        {
            get
            {
                return _scale.Min;
            }
            set
            {
                double val = value;
                // Converts the typed value from the selected unit into the reference unit; if
                // there is no conversion, the reference is reset to the current range and unit.
                if (!TryConvertValue(val, ref _fromMin))
                {
                    UpdateDefaultUnit();
                }
                _scale.Min = value;
                // Re-bases the reference on the selected unit and the new range after the write.
                UpdateDefaultUnit();
                OnPropertyChanged(ch.A(-1120463633));
            }
        }

        public double Max
        {
            get
            {
                return _scale.Max;
            }
            set
            {
                double val = value;
                // The converted value stays in _fromMax in the reference unit; the reference is
                // not re-based here after the write.
                if (!TryConvertValue(val, ref this._fromMax))
                {
                    UpdateDefaultUnit();
                }
                _scale.Max = value;
                OnPropertyChanged(ch.A(-1120463775));
            }
        }

        private bool TryConvertValue(double value, ref double storedValue)
        {
            // Reports success without touching the stored value, so the reference survives the
            // writes made during a unit switch.
            if (_isManuallyUpdating)
            {
                return true;
            }

            Unit unit = SelectedItem;
            if (unit.AllConversionsEU().Contains(_fromUnit))
            {
                storedValue = unit.Convert(value, _fromUnit);
                return true;
            }

            return false;
        }

        private void UpdateDefaultUnit()
        {
            if (!_isManuallyUpdating)
            {
                // Reads the scale's current values, which are in the selected unit.
                _fromMin = Min;
                _fromMax = Max;
                _fromUnit = SelectedItem;
            }
        }

        private void UpdateUnitValues()
        {
            Unit unit = SelectedItem;
            // Because the reference is left untouched during these writes, switching A to B and
            // back to A converts from the same stored range each time and does not compound
            // rounding.
            if (_fromUnit.AllConversionsEU().Contains(unit))
            {
                _isManuallyUpdating = true;
                Min = _fromUnit.Convert(_fromMin, unit);
                Max = _fromUnit.Convert(_fromMax, unit);
                _isManuallyUpdating = false;
            }
            else
            {
                // With no conversion, Min and Max keep their numbers and only the reference unit
                // moves to the new selection.
                _fromUnit = unit;
            }
        }

        public Unit SelectedItem
        {
            get
            {
                return _scale.Unit;
            }
            set
            {
                if (value != null && _scale.Unit != value) // the unit box clears itself when another axis's units fill it
                {
                    // Written before UpdateUnitValues because that method reads the selection back
                    // from the scale.
                    _scale.Unit = value;
                    UpdateUnitValues();
                    OnPropertyChanged(ch.A(-1120513555));
                    OnPropertyChanged(ch.A(-1120505467));
                }
            }
        }

        public ObservableCollection<Unit> Items
        {
            get
            {
                return _availableUnits;
            }
        }
    }
}
