// Stand-in for the maker's VelleNix device SDK: a user-defined unit scaled linearly from a reference unit.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace VelleNix.Units
{
    /// <summary>
    /// An engineering unit: value = reference value * Gain + Offset.
    /// </summary>
    [Serializable]
    public class EngineeringUnit : Unit, INotifyPropertyChanged
    {
        private readonly bool isReadOnly;
        private Unit referenceUnit;
        private double gain = 1;
        private double offset;
        private Scale referenceUnitScale;
        private Scale engineeringUnitScale;
        [OptionalField] private string name;
        [NonSerialized] private bool following; // the gain and offset are being set from the points

        public EngineeringUnit(bool isReadOnly)
            : this(None.Instance, isReadOnly)
        {
        }

        public EngineeringUnit(UnitBase referenceBase)
            : this(GetUnitFromBase(referenceBase), false)
        {
        }

        public EngineeringUnit(Unit referenceUnit, bool isReadOnly)
            : base(UnitType.EngineeringType, UnitBase.Linear, string.Empty, string.Empty)
        {
            this.referenceUnit = referenceUnit;
            this.isReadOnly = isReadOnly;
            ReferenceUnitScale = new Scale(0, 1);
            EngineeringUnitScale = new Scale(0, 1);
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public override bool IsReadOnly
        {
            get { return isReadOnly; }
        }

        /// <summary>The label and description announce a change, so a list of units shows an edited name at once.</summary>
        public override string Label
        {
            get { return base.Label; }
            set { base.Label = value; OnPropertyChanged("Label"); }
        }

        public override string Description
        {
            get { return base.Description; }
            set { base.Description = value; OnPropertyChanged("Description"); }
        }

        public Unit ReferenceUnit
        {
            get { return referenceUnit; }
            set { referenceUnit = value; OnPropertyChanged("ReferenceUnit"); }
        }

        public new double Gain
        {
            get { return gain; }
            set { gain = value; FollowGain(); OnPropertyChanged("Gain"); }
        }

        public double Offset
        {
            get { return offset; }
            set { offset = value; FollowGain(); OnPropertyChanged("Offset"); }
        }

        /// <summary>The gain shown to the user (the same as Gain).</summary>
        public double DisplayGain
        {
            get { return Gain; }
            set { Gain = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string ShortDescription { get { return Label; } }
        /// <summary>The reference points of a two-point unit; moving a point sets the gain and offset of the line through them.</summary>
        public Scale ReferenceUnitScale
        {
            get { return referenceUnitScale; }
            set { Follow(ref referenceUnitScale, value); }
        }

        /// <summary>The engineering values at the reference points.</summary>
        public Scale EngineeringUnitScale
        {
            get { return engineeringUnitScale; }
            set { Follow(ref engineeringUnitScale, value); }
        }

        private void Follow(ref Scale field, Scale value)
        {
            if (field != null)
                field.PropertyChanged -= Scale_PropertyChanged;
            field = value;
            if (field != null)
                field.PropertyChanged += Scale_PropertyChanged;
        }

        private void Scale_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!following && referenceUnitScale.High != referenceUnitScale.Low)
            {
                following = true;
                Gain = (engineeringUnitScale.High - engineeringUnitScale.Low) / (referenceUnitScale.High - referenceUnitScale.Low);
                Offset = engineeringUnitScale.Low - Gain * referenceUnitScale.Low;
                following = false;
            }
        }

        /// <summary>A gain or offset set directly moves the engineering values at the reference points onto its line.</summary>
        private void FollowGain()
        {
            if (following || referenceUnitScale == null || engineeringUnitScale == null)
                return;
            following = true;
            engineeringUnitScale.Low = referenceUnitScale.Low * gain + offset;
            engineeringUnitScale.High = referenceUnitScale.High * gain + offset;
            following = false;
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            Follow(ref referenceUnitScale, referenceUnitScale);
            Follow(ref engineeringUnitScale, engineeringUnitScale);
        }

        protected internal override UnitType Family
        {
            get { return referenceUnit.Family; }
        }

        public override double ToReference(double value)
        {
            return referenceUnit.ToReference((value - Offset) / Gain);
        }

        public override double FromReference(double value)
        {
            return referenceUnit.FromReference(value) * Gain + Offset;
        }

        /// <summary>Takes the value back to the reference unit without the scaling, then converts it from there (a humidity conversion by the reference's type).</summary>
        public override double Convert(double value, Unit toUnit, params object[] args)
        {
            if (toUnit == null || Equals(toUnit) || double.IsNaN(value))
                return value;
            return referenceUnit.Convert((value - Offset) / Gain, toUnit, args);
        }

        public override bool Equals(object obj) // the program's own IsSimilar compares label and scaling only
        {
            var other = obj as EngineeringUnit;
            return other != null && other.Label == Label && other.Description == Description && other.Gain == Gain && other.Offset == Offset && Equals(other.ReferenceUnit, ReferenceUnit);
        }

        public override int GetHashCode()
        {
            return (Label ?? string.Empty).GetHashCode() ^ Gain.GetHashCode() ^ Offset.GetHashCode();
        }

        /// <summary>The units an engineering unit may be shown in for a reference type.</summary>
        public static IEnumerable<Unit> GetCompatibleUnits(UnitType type)
        {
            return GetUnitsByType(type);
        }

        protected void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// An engineering unit shown in another unit of its reference family.
    /// </summary>
    [Serializable]
    public class DerivedUnit : Unit
    {
        public DerivedUnit(EngineeringUnit baseUnit, Unit unit)
            : base(unit.Type, unit.Base, unit.Label, baseUnit.Description + " (" + unit.Description + ")", 1, 0, unit.RoundDigits)
        {
            BaseUnit = baseUnit;
            Unit = unit;
        }

        public EngineeringUnit BaseUnit { get; private set; }
        public Unit Unit { get; private set; }

        protected internal override UnitType Family
        {
            get { return Unit.Family; }
        }

        /// <summary>The engineering value, read as a value of the engineering unit's reference unit, shown in this unit.</summary>
        public override double ToReference(double value)
        {
            return BaseUnit.ToReference(BaseUnit.ReferenceUnit.FromReference(Unit.ToReference(value)));
        }

        public override double FromReference(double value)
        {
            return Unit.FromReference(BaseUnit.ReferenceUnit.ToReference(BaseUnit.FromReference(value)));
        }

        /// <summary>Takes the value to its engineering unit, then converts it from there.</summary>
        public override double Convert(double value, Unit toUnit, params object[] args)
        {
            if (toUnit == null || Equals(toUnit) || double.IsNaN(value))
                return value;
            return BaseUnit.Convert(Unit.Convert(value, BaseUnit.ReferenceUnit, args), toUnit, args);
        }

        public override bool Equals(object obj)
        {
            var other = obj as DerivedUnit;
            return other != null && Equals(other.BaseUnit, BaseUnit) && Equals(other.Unit, Unit);
        }

        public override int GetHashCode()
        {
            return (BaseUnit == null ? 0 : BaseUnit.GetHashCode()) ^ Unit.GetHashCode();
        }
    }
}
