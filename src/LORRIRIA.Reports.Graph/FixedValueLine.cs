using System;
using System.Linq;
using System.Runtime.Serialization;
using VelleNix.Units;
using MTControls.ViewModels;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// A horizontal line at a value the user sets or drags, on the axis of its unit.
    /// </summary>
    [Serializable]
    public class FixedValueLine : ValueLine
    {
        private double _value;

        public FixedValueLine()
        {
        }

        protected FixedValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _value = info.GetDouble("Value");
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == "Unit")
                    Unit = (Unit)info.GetValue("Unit", typeof(Unit));
                else if (entry.Name == "UnitBase") // written before the line kept its unit
                    Unit = Unit.GetUnitFromBase((UnitBase)info.GetValue("UnitBase", typeof(UnitBase)));
            }
        }

        public override string Name
        {
            get { return LineManagementRes.FixedValueLineName; }
        }

        public override string Description
        {
            get { return LineManagementRes.FixedValueLineDesc; }
        }

        public double Value
        {
            get { return Report == null ? _value : DisplayValue; }
            set
            {
                _value = value;
                OnDisplayValueChanged(value);
                OnPropertyChanged("Value");
            }
        }

        protected override bool CanDrag
        {
            get { return true; }
        }

        protected override int GetPrecision()
        {
            return Unit == null ? 2 : Unit.RoundDigits;
        }

        protected override void ProcessLineValue(double value)
        {
            base.ProcessLineValue(value);
            _value = DisplayValue;
            OnPropertyChanged("Value");
        }

        protected override void ProcessReportAttached()
        {
            var view = Report.Providers.Select(a => a.View).FirstOrDefault(a => Unit == null || a.Unit.Base == Unit.Base);
            if (Unit == null && view != null)
                Unit = view.Unit;
            else if (view == null && Unit != null && !(Unit is ITemp || Unit is RateUnit)
                && (view = Report.Providers.Select(a => a.View).FirstOrDefault(a => a.Unit.Type == Unit.Type && !(a.Unit is ITemp || a.Unit is RateUnit))) != null) // not those converted with a temperature or an interval
            {
                _value = Unit.Convert(_value, view.Unit); // its channels were shown in another unit of the kind since it was set
                Unit = view.Unit;
            }
            base.ProcessReportAttached();
            CanBeVisible = Unit != null;
            if (view != null)
                Plotter = Report.GetPlotterFromBaseUnit(view.ViewBaseUnit, view.Unit);
            OnDisplayValueChanged(_value);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Value", Value);
            info.AddValue("Unit", Unit); // an engineering unit too, which no unit base names
        }
    }

    /// <summary>
    /// The properties of a <see cref="FixedValueLine"/> in the line management dialog.
    /// </summary>
    public class FixedValueLineVM : ValueLineVM
    {
        public FixedValueLineVM(FixedValueLine item)
            : base(item)
        {
        }
    }
}
