/*
 * Serializes rate units by delegating to RateUnit itself. Writing uses its GetObjectData, and
 * reading calls its serialization constructor and returns a new instance in place of obj.
 */
using VelleNix.Units;
using System.Runtime.Serialization;

namespace Drarivia
{
    internal sealed class RateUnitSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            RateUnit rateUnit = obj as RateUnit;
            rateUnit.GetObjectData(info, context);
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            return new RateUnit(info, context);
        }
    }
}
