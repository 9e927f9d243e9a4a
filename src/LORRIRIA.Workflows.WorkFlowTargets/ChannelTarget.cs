namespace LORRIRIA.Workflows.WorkFlowTargets
{
    /// <summary>
    /// A target that names the devices whose channels a trigger watches.
    /// </summary>
    public abstract class ChannelTarget : WorkFlowTarget
    {
    }
}
