using VelleNix.Units;
using System.Runtime.Serialization;

namespace Drarivia
{
    /// <summary>
    /// Writes an engineering unit as its reference unit, its labels, its scaling and its scales.
    /// </summary>
    internal sealed class EngineeringUnitSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            EngineeringUnit unit = (EngineeringUnit)obj;
            info.AddValue("ReferenceUnit", unit.ReferenceUnit);
            info.AddValue("IsReadOnly", unit.IsReadOnly);
            info.AddValue("Label", unit.Label);
            info.AddValue("Description", unit.Description);
            info.AddValue("RoundDigits", unit.RoundDigits);
            info.AddValue("Gain", unit.Gain);
            info.AddValue("Offset", unit.Offset);
            info.AddValue("ReferenceUnitScale", unit.ReferenceUnitScale);
            info.AddValue("EngineeringUnitScale", unit.EngineeringUnitScale);
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            return new EngineeringUnit((Unit)info.GetValue("ReferenceUnit", typeof(Unit)), info.GetBoolean("IsReadOnly"))
            {
                Label = info.GetString("Label"),
                Description = info.GetString("Description"),
                RoundDigits = info.GetInt32("RoundDigits"),
                Gain = info.GetDouble("Gain"),
                Offset = info.GetDouble("Offset"),
                ReferenceUnitScale = (Scale)info.GetValue("ReferenceUnitScale", typeof(Scale)),
                EngineeringUnitScale = (Scale)info.GetValue("EngineeringUnitScale", typeof(Scale))
            };
        }
    }

    /// <summary>
    /// Writes a derived unit as its engineering unit and the unit it is shown in.
    /// </summary>
    internal sealed class DerivedUnitSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            DerivedUnit unit = (DerivedUnit)obj;
            info.AddValue("BaseUnit", unit.BaseUnit);
            info.AddValue("Unit", unit.Unit);
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            return new DerivedUnit((EngineeringUnit)info.GetValue("BaseUnit", typeof(EngineeringUnit)), (Unit)info.GetValue("Unit", typeof(Unit)));
        }
    }
}
