/*
 * Chooses surrogates for unit types. Engineering, derived and rate units each get a new dedicated
 * surrogate, with this selector returned. Other types go through the normal registered lookup, and
 * a Unit subclass with nothing registered falls back to whatever is registered for Unit itself.
 */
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
                selector = this;
                return new EngineeringUnitSurrogate();
            }
            if (type == typeof(DerivedUnit))
            {
                selector = this;
                return new DerivedUnitSurrogate();
            }
            if (type == typeof(RateUnit))
            {
                selector = this;
                return new RateUnitSurrogate();
            }
            ISerializationSurrogate surrogate = base.GetSurrogate(type, context, out selector);
            // Unit itself is not its own subclass, so it gets only the plain lookup above.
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
