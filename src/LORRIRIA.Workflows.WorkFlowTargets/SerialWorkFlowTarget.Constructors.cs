/*
 * Gives SerialWorkFlowTarget a public parameterless constructor that sets nothing itself.
 */
namespace LORRIRIA.Workflows.WorkFlowTargets
{
    public partial class SerialWorkFlowTarget
    {
        public SerialWorkFlowTarget()
        {
        }
    }
}
