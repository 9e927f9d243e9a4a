/*
 * Edits a device download action. Its one browse command prompts for a dataset folder and stores
 * the result as the action's DatabaseFolder; a cancelled prompt changes nothing.
 */
using System.Windows.Input;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Workflows.WorkFlowActions;
using MTControls.Helpers;

namespace LORRIRIA.Workflows.VMs.WorkFlowActions
{
  public class DownloadDeviceWorkFlowActionVM : WorkflowActionPropertiesVM
  {
		private readonly ICommand _browseCommand;

    public DownloadDeviceWorkFlowActionVM(DownloadDeviceWorkFlowAction item , ViewService service): base(item,service)
    {
      _browseCommand = new RelayCommand(SelectDatabaseFolder);
    }

    public ICommand BrowseCommand
    {
      get { return _browseCommand; }
    }

    private void SelectDatabaseFolder(object obj)
    {
      string folder;
      if (UIResponseHelpers.PromptDatasetFolder(ViewService, out folder))
      {
	      (Item as DownloadDeviceWorkFlowAction).DatabaseFolder = folder;
      }
    }
  }
}
