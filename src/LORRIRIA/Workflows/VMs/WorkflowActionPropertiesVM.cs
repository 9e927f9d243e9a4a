/*
 * Abstract base for each per-action editor. It hands the action to ViewModelBase as its Item and
 * keeps the ViewService, so subclasses can open prompts and dialogs owned by the current view.
 */
using MTCommon;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Workflows.WorkFlowActions;
using MTControls.ViewModels;

namespace LORRIRIA.Workflows.VMs
{
  public abstract class WorkflowActionPropertiesVM:ViewModelBase<WorkFlowAction>
  {
    private readonly ViewService _viewService;

    protected WorkflowActionPropertiesVM(WorkFlowAction item, ViewService service):base(item)
    {
      _viewService = service;
    }

    protected ViewService ViewService { get { return _viewService; } }


  }
}
