using LORRIRIA.Helper_Classes;
using LORRIRIA.Workflows.WorkFlowActions;

namespace LORRIRIA.Workflows.VMs.WorkFlowActions
{
    /// <summary>
    /// Properties of a workflow action that has no settings of its own.
    /// </summary>
    public class GenericWorkFlowActionVM : WorkflowActionPropertiesVM
    {
        public GenericWorkFlowActionVM(WorkFlowAction item, ViewService service)
            : base(item, service)
        {
        }
    }
}
