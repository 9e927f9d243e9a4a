/*
 * Declares AsyncWorkFlowTrigger's constructors: the parameterless one sets nothing, while the copy
 * and deserialization constructors pass their arguments unchanged to the base class.
 */
using System.Runtime.Serialization;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    public abstract partial class AsyncWorkFlowTrigger
    {
        protected AsyncWorkFlowTrigger()
        {
        }

        protected AsyncWorkFlowTrigger(AsyncWorkFlowTrigger trigger)
            : base(trigger)
        {
        }

        protected AsyncWorkFlowTrigger(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
