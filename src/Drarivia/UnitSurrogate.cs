/*
 * Serializes a unit as its base alone. On read, a base of None gives the shared None instance, and
 * any other base is resolved through Unit.GetUnitFromBase, so only what the base determines comes
 * back.
 */
using VelleNix.Units;
using System.Runtime.Serialization;

namespace Drarivia
{
    internal sealed class UnitSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            info.AddValue(ch.A(-1120642487), (object)((Unit)obj).Base);
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            UnitBase filterUnitBase = (UnitBase)info.GetValue(ch.A(-1120642487), typeof(UnitBase));
            if (filterUnitBase == UnitBase.None)
                return (object)None.Instance;
            return (object)Unit.GetUnitFromBase(filterUnitBase);
        }
    }
}
