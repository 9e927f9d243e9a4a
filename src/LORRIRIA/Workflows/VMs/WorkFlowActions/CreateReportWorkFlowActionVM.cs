/*
 * Edits a report-creation action through two commands. One asks for a database folder via
 * UIResponseHelpers, the other shows a folder dialog for the output path. Each command writes the
 * user's choice into the wrapped CreateReportWorkFlowAction. PopupStaysOpen is raised for the
 * duration of either dialog.
 */
using System.Windows;
using System.Windows.Input;
using MTCommon;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Workflows.WorkFlowActions;
using MTControls;
using MTControls.Helpers;

namespace LORRIRIA.Workflows.VMs.WorkFlowActions
{
	public class CreateReportWorkFlowActionVM : WorkflowActionPropertiesVM
	{
		private readonly ICommand _browseDatabaseCommand;
    private readonly ICommand _browseFileCommand;

    public CreateReportWorkFlowActionVM(CreateReportWorkFlowAction item, ViewService service)
      : base(item, service)
    {
      _browseDatabaseCommand = new RelayCommand(SelectDatabaseFolder);
      _browseFileCommand = new RelayCommand(SelectFileFolder);
    }

    public ICommand BrowseDatabaseCommand
    {
      get { return _browseDatabaseCommand; }
    }

    public ICommand BrowseFileCommand
    {
      get { return _browseFileCommand; }
    }

    /// <summary>
    /// Set to true when either browse method starts and back to false when it ends. It has a
    /// private setter, so only this class changes it, and it notifies listeners on each change.
    /// </summary>
    private bool _popupStaysOpen;

    public bool PopupStaysOpen
    {
      get { return _popupStaysOpen; }
      private set
      {
        if (_popupStaysOpen.Equals(value))
        {
          return;
        }

        _popupStaysOpen = value;
        OnPropertyChanged("PopupStaysOpen");
      }
    }

    private void SelectDatabaseFolder(object obj)
    {
      PopupStaysOpen = true;
      string folder;
      // DatabaseFolder is written only when the prompt reports success; cancelling leaves the
      // existing value untouched.
      if (UIResponseHelpers.PromptReportFolder(ViewService, out folder))
      {
        (Item as CreateReportWorkFlowAction).DatabaseFolder = folder;
      }
      PopupStaysOpen = false;
    }

    private void SelectFileFolder(object obj)
    {
      PopupStaysOpen = true;

      // A single-folder dialog owned by the view's window handle; the chosen folder's path comes
      // back in FileName and is stored as FilePath.
      var dialog = new FolderSelectDialog();
      dialog.Title = Resources.SelectFolder;
      dialog.Multiselect = false;

      if (dialog.ShowDialog(ViewService.Handle))
      {
        (Item as CreateReportWorkFlowAction).FilePath = dialog.FileName;
      }

      PopupStaysOpen = false;
    }
  }
}
