/*
 * Gives SyncWorkFlowTrigger three constructors: an empty parameterless one, plus copy and
 * deserialization constructors that forward their arguments unchanged to the base class.
 */
using System.Runtime.Serialization;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    public abstract partial class SyncWorkFlowTrigger
    {
        protected SyncWorkFlowTrigger()
        {
        }

        protected SyncWorkFlowTrigger(SyncWorkFlowTrigger trigger)
            : base(trigger)
        {
        }

        protected SyncWorkFlowTrigger(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
