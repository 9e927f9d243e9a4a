/*
 * Builds the list of action choices a workflow step can pick from and tracks the selected one. The
 * constructor instantiates every WorkFlowAction type through ActivatorHelper, drops
 * WorkflowFailureAction, and wraps each in its editor view model via GetActionPropertiesVM. If an
 * existing action is passed in, its blank same-type entry is swapped for a wrapper of that
 * instance, which then becomes the selection. Otherwise the first entry is selected.
 */
using System.Collections.ObjectModel;
using System.Linq;
using MTCommon;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Workflows.VMs.WorkFlowActions;
using LORRIRIA.Workflows.WorkFlowActions;

namespace LORRIRIA.Workflows.VMs
{
  public class WorkFlowActionVM : NotifyPropertyChangedBase
  {
    private readonly ViewService _viewService;

    public WorkFlowActionVM(WorkFlowAction sourceAction, ViewService service)
    {
      _viewService = service;
      AvailableActions = new Collection<WorkflowActionPropertiesVM>(
        ActivatorHelper.Activate<WorkFlowAction>().Where(a => !(a is WorkflowFailureAction)).Select(
          a => GetActionPropertiesVM(a)).ToList());
      if (sourceAction != null)
      {
        // The wrapper of the existing action is appended after this removal, so the edited action
        // ends up last in AvailableActions rather than in its original slot.
        AvailableActions.Remove(AvailableActions.FirstOrDefault(a => a.Item.GetType() == sourceAction.GetType()));
        var propV = GetActionPropertiesVM(sourceAction);
        AvailableActions.Add(propV);
        SelectedAction = propV;

      }
      else
      {
        SelectedAction = AvailableActions.FirstOrDefault();
      }
    }

    public Collection<WorkflowActionPropertiesVM> AvailableActions { get; private set;}

    private WorkflowActionPropertiesVM _SelectedAction;


    /// <summary>
    /// The setter ignores assigning the current value, so PropertyChanged fires only on a real
    /// change.
    /// </summary>
    public WorkflowActionPropertiesVM SelectedAction
    {
      get { return _SelectedAction; }
      set
      {
        if (value == _SelectedAction)
        {
          return;
        }

        _SelectedAction = value;
        OnPropertyChanged("SelectedAction");
      }
    }

    /// <summary>
    /// Picks the editor by runtime type: the four action types with their own browse commands get a
    /// dedicated view model. Any other type falls back to GenericWorkFlowActionVM, so every action
    /// always gets an editor.
    /// </summary>
    public WorkflowActionPropertiesVM GetActionPropertiesVM(WorkFlowAction action)
    {
      if (action is DownloadDeviceWorkFlowAction)
      {
        return new DownloadDeviceWorkFlowActionVM(action as DownloadDeviceWorkFlowAction,_viewService);
      }
      if (action is RealTimeStartDeviceWorkFlowAction)
      {
        return new RealTimeStartDeviceWorkFlowActionVM(action as RealTimeStartDeviceWorkFlowAction, _viewService);
      }
      if (action is SendEmailWorkFlowAction)
      {
        return new SendEmailWorkFlowActionVM(action as SendEmailWorkFlowAction, _viewService);
      }
      if (action is CreateReportWorkFlowAction)
      {
        return new CreateReportWorkFlowActionVM(action as CreateReportWorkFlowAction, _viewService);
      }
      return new GenericWorkFlowActionVM(action, _viewService);
    }

  }
}
