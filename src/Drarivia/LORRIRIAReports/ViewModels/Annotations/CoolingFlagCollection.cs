/*
 * Defines a named cooling threshold and a serializable, bindable list of them that share one unit.
 * Changing the collection's Unit rewrites every threshold into the new unit, and each threshold
 * set, including those conversions, rounds to two decimals. DeepCopy gives independent flag
 * objects, and custom serialization stores the unit as its base and rebuilds it on load.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using VelleNix.Units;
using MTCommon;

namespace LORRIRIA.Reports
{
    [Serializable]
    public sealed class CoolingFlag : NotifyPropertyChangedBase
    {
        #region fields
        private string _name;
        private double _threshold;
        #endregion

        #region constructors
        public CoolingFlag(string name, double threshold)
        {
            this._name = name;
            this._threshold = threshold;
        }
        #endregion

        #region properties
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if (this._name.Equals(value))
                    return;

                this._name = value;
                this.OnPropertyChanged("Name");
            }
        }

        public double Threshold
        {
            get
            {
                return this._threshold;
            }
            // The incoming value is compared before rounding, and the stored value is rounded to
            // two decimals, e.g. 12.3456 becomes 12.35.
            set
            {
                if (this._threshold == value)
                    return;

                this._threshold = Math.Round(value, 2);
                this.OnPropertyChanged("Threshold");
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents a serializable collection of cooling flags
    /// </summary>
    [Serializable]
    public sealed class CoolingFlagCollection : NotifyPropertyChangedBase, ISerializable
    {
        #region fields
        private Unit _unit;
        private bool _displayFlags;
        private ObservableCollection<CoolingFlag> _flags;
        #endregion

        #region constructors
        /// <summary>
        /// An empty collection in degrees Celsius, the default flags before any were saved.
        /// </summary>
        public CoolingFlagCollection()
            : this(TemperatureC.Instance)
        {
        }

        /// <summary>
        /// Starts with flag display on and no flags.
        /// </summary>
        public CoolingFlagCollection(Temperature unit)
        {
            this._displayFlags = true;
            this._unit = unit;
        }
        /// <summary>
        /// Unit is assigned while this object has no flags, so nothing is converted and the
        /// thresholds are copied in the source's unit as they stand.
        /// </summary>
        private CoolingFlagCollection(CoolingFlagCollection collection)
        {
            this.Unit = collection.Unit;
            this.DisplayFlags = collection.DisplayFlags;

            foreach (var flag in collection.Flags)
            {
                this.Flags.Add(new CoolingFlag(flag.Name, flag.Threshold));
            }
        }
        /// <summary>
        /// Entries are matched by name and unknown ones are ignored; a missing DisplayFlags stays
        /// false, unlike with the public constructors, and missing Flags are replaced with an empty
        /// list when first read.
        /// </summary>
        private CoolingFlagCollection(SerializationInfo info, StreamingContext context)
        {
            var enumerator = info.GetEnumerator();
            
            while (enumerator.MoveNext())
            {
                SerializationEntry entry = enumerator.Current;

                switch (entry.Name)
                {
                    case "DisplayFlags":
                        this._displayFlags = info.GetBoolean(entry.Name);
                        break;
                    // The stored base is turned back into a Unit through GetUnitFromBase, matching
                    // GetObjectData, which writes the unit's Base.
                    case "Unit":
                        UnitBase unitBase = (UnitBase)info.GetValue(entry.Name, typeof(UnitBase));
                        this._unit = Unit.GetUnitFromBase(unitBase);
                        break;
                    case "Flags":
                        this._flags = (ObservableCollection<CoolingFlag>)info.GetValue(entry.Name, typeof(ObservableCollection<CoolingFlag>));
                        break;
                }
            }
        }
        #endregion

        #region properties
        public Unit Unit
        {
            get
            {
                return this._unit;
            }
            set
            {
                if (this._unit == value)
                {
                    return;
                }

                // Conversion must come before storing the new unit, because ConvertValues uses the
                // current _unit as the source unit.
                this.ConvertValues(value);
                this._unit = value;

                this.OnPropertyChanged("Unit");
                // Flags is announced too, since every threshold value changed.
                this.OnPropertyChanged("Flags");
            }
        }

        public bool DisplayFlags
        {
            get
            {
                return this._displayFlags;
            }
            set
            {
                if (this._displayFlags == value)
                {
                    return;
                }

                this._displayFlags = value;
                this.OnPropertyChanged("DisplayFlags");
            }
        }

        public ObservableCollection<CoolingFlag> Flags
        {
            get
            {
                // Created lazily, so Flags never returns null.
                if (this._flags == null)
                {
                    this._flags = new ObservableCollection<CoolingFlag>();
                }

                return this._flags;
            }
            set
            {
                if (this._flags == value)
                {
                    return;
                }

                this._flags = value;
                this.OnPropertyChanged("Flags");
            }
        }
        #endregion

        #region internal/protected methods
        /// <summary>
        /// Each threshold passes through the Threshold setter, so converted values are rounded to
        /// two decimals and raise change notifications.
        /// </summary>
        private void ConvertValues(Unit unit)
        {
            foreach (CoolingFlag flag in this.Flags)
            {
                flag.Threshold = this._unit.Convert(flag.Threshold, unit);
            }
        }
        #endregion

        #region public methods
        public CoolingFlagCollection DeepCopy()
        {
            return new CoolingFlagCollection(this);
        }
        #endregion

        #region ISerializable
        /// <summary>
        /// Flags is read through its property, so a collection with no list still writes an empty
        /// one.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            info.AddValue("DisplayFlags", this._displayFlags);
            info.AddValue("Unit", this._unit.Base);
            info.AddValue("Flags", this.Flags);
        } 
        #endregion
    }
}
