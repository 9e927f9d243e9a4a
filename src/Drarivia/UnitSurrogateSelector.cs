using VelleNix.Units;
using System;
using System.Runtime.Serialization;

namespace Drarivia
{
    internal sealed class UnitSurrogateSelector : SurrogateSelector
    {
        public override ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
        {
            if (type == typeof(EngineeringUnit))
            {
                selector = (ISurrogateSelector)this;
                return (ISerializationSurrogate)new al();
            }
            if (type == typeof(DerivedUnit))
            {
                selector = (ISurrogateSelector)this;
                return (ISerializationSurrogate)new ag();
            }
            if (type == typeof(RateUnit))
            {
                selector = (ISurrogateSelector)this;
                return (ISerializationSurrogate)new RateUnitSurrogate();
            }
            ISerializationSurrogate surrogate = base.GetSurrogate(type, context, out selector);
            if (surrogate == null 
                && 
                (type != typeof(EngineeringUnit) 
                && type != typeof(DerivedUnit) 
                && type != typeof(RateUnit) 
                && type.IsSubclassOf(typeof(Unit))))
                surrogate = base.GetSurrogate(typeof(Unit), context, out selector);
            return surrogate;
        }
    }
}
