/*
 * Backs a WPF window that lists the stored workflows and lets the user add, edit, duplicate,
 * delete, enable, disable and manually run them. The constructor takes the list from Preferences,
 * refreshes each workflow's next run time, and builds relay commands whose can-execute checks
 * combine the current user's permissions with the size and state of SelectedWorkflows. Add, edit,
 * delete, enable and disable each end by assigning Workflows back to Preferences.Workflows and
 * writing audit trail entries. Adding and duplicating share DisplayEditDialog and
 * AddWorkflowToList, while enabling and running first go through ConfirmConflictingWorkflows,
 * which lets the user cancel when workflows report conflicting devices.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MTControls.Helpers;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Security;
using LORRIRIA.Workflows.UI;
using LORRIRIA.Workflows.WorkFlowActions;
using LORRIRIA.Workflows.WorkFlowTriggers;
using MTCommon;
using System.Text;
using LORRIRIA.Properties;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA.Workflows.VMs
{
    public class WorkflowManagementVM : NotifyPropertyChangedBase
    {
        #region Fields

        private readonly ViewService _viewService;
        /// <summary>
        /// Holds whatever Preferences.Workflows returned; changes are persisted by assigning this
        /// collection back to Preferences.Workflows.
        /// </summary>
        private readonly ObservableCollection<WorkFlow> _workflows;
        /// <summary>
        /// Created empty here; the commands act on its contents, and its Count and item states
        /// drive their can-execute checks.
        /// </summary>
        private readonly ObservableCollection<WorkFlow> _selectedWorkflows;

        private readonly ICommand _addCommand;
        private readonly ICommand _editCommand;
        private readonly ICommand _deleteCommand;
        private readonly ICommand _duplicateCommand;
        private readonly ICommand _runCommand;
        private readonly ICommand _enableCommand;
        private readonly ICommand _disableCommand;
        private readonly ICommand _closeCommand;

        private readonly WorkflowSettingsVM _defaultSettings;

        #endregion //Fields


        #region Constructors

        public WorkflowManagementVM(ViewService viewService)
        {
            _viewService = viewService;
            _workflows = Preferences.Workflows;
            foreach (WorkFlow w in _workflows)
                w.UpdateNextRunTime();
            _selectedWorkflows = new ObservableCollection<WorkFlow>();
            // The save callback rebuilds settings through DefaultSettings.ToSettings, so every
            // saving change made in that view model overwrites Preferences.DefaultWorkflowSettings
            // at once.
            _defaultSettings = new WorkflowSettingsVM(viewService, Preferences.DefaultWorkflowSettings, () => Preferences.DefaultWorkflowSettings = DefaultSettings.ToSettings());
            _addCommand = new RelayCommand(AddWorkflow, a => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows));
            _editCommand = new RelayCommand(EditWorkflow, a => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) && SelectedWorkflows.Count == 1);
            _deleteCommand = new RelayCommand(DeleteSelectedWorkflows, a => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) && SelectedWorkflows.Count > 0);
            _duplicateCommand = new RelayCommand(DuplicateWorkflow, a => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) && SelectedWorkflows.Count == 1);
            // One selected workflow that is disabled, blocks manual start or is already running
            // disables the whole command.
            _runCommand = new RelayCommand(RunSelectedWorkflows, a => Secure.CurrentUserHasPermission(UserPermissions.RunWorkflows) && SelectedWorkflows.Count > 0 && SelectedWorkflows.All(w => w.Enabled && w.AllowManualStart && w.Status != WorkflowStatus.Running));
            // Enable needs only one disabled item in the selection, while Disable needs every
            // selected item enabled; a selection of one enabled and one disabled workflow
            // therefore allows Enable but not Disable.
            _enableCommand = new RelayCommand(a =>ToggleSelectedWorkflows(true),a=>(Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) || Secure.CurrentUserHasPermission(UserPermissions.ToggleWorkflows)) && SelectedWorkflows.Count > 0 && SelectedWorkflows.Any(w => !w.Enabled));
            _disableCommand = new RelayCommand(a => ToggleSelectedWorkflows(false), a => (Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) || Secure.CurrentUserHasPermission(UserPermissions.ToggleWorkflows)) && SelectedWorkflows.Count > 0 && SelectedWorkflows.All(w => w.Enabled)); 
            _closeCommand = new RelayCommand(a => viewService.Close(true));
        }

        #endregion //Constructors


        #region Properties

        public ObservableCollection<WorkFlow> Workflows { get { return _workflows; } }
        public ObservableCollection<WorkFlow> SelectedWorkflows { get { return _selectedWorkflows; } }
        public WorkflowSettingsVM DefaultSettings { get { return _defaultSettings; } }
        public ICommand AddCommand { get { return _addCommand; } }
        public ICommand EditCommand { get { return _editCommand; } }
        public ICommand DeleteCommand { get { return _deleteCommand; } }
        public ICommand DuplicateCommand { get { return _duplicateCommand; } }
        public ICommand RunCommand { get { return _runCommand; } }
        public ICommand EnableCommand { get { return _enableCommand; } }
        public ICommand DisableCommand { get { return _disableCommand; } }
        public ICommand CloseCommand { get { return _closeCommand; } }

        #endregion


        #region Methods

        private void AddWorkflow(object a)
        {
            var workflow = new WorkFlow();

            if (DisplayEditDialog(workflow, true))
            {
                AddWorkflowToList(workflow);
            }
        }

        private void EditWorkflow(object a)
        {
            // The can-execute check requires exactly one selection, and the null check covers a
            // direct call with an empty one.
            var workflow = SelectedWorkflows.FirstOrDefault();
            if (workflow == null)
                return;
            // Captured before the dialog, which receives this same object and may change its name,
            // so the audit entry can still report the old name.
            var originalName = workflow.Name;
            if (DisplayEditDialog(workflow, false))
            {
                // The schedule may have changed in the dialog, so the next run time is recomputed
                // before saving.
                workflow.UpdateNextRunTime();
                Preferences.Workflows = Workflows;
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowModifiedFormat, originalName, GetWorkflowPropertiesString(workflow)));
            }
        }


        private void DeleteSelectedWorkflows(object a)
        {
            if (_viewService.ShowMessage(WorkflowsRes.WorkflowDeleteConfirmation, Resources.AreYouSure, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // Iterates a snapshot so the loop does not depend on changes to SelectedWorkflows
                // made while items are removed.
                foreach (var workflow in SelectedWorkflows.ToArray())
                {
                    // ensure that the workflow will no longer be run when we remove it from the list.
                    workflow.Enabled = false; 
                    Workflows.Remove(workflow);
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowDeletedFormat, workflow.Name));
                }
                // Persisted once after all removals rather than per workflow.
                Preferences.Workflows = Workflows;
            }
        }

        private void DuplicateWorkflow(object a)
        {
            var source = SelectedWorkflows.FirstOrDefault();
            if (source != null)
            {
                // The clone, not the source, is edited as a new workflow, so cancelling the dialog
                // leaves the list untouched.
                var workflow = source.Clone();
                if (DisplayEditDialog(workflow, true))
                {
                    AddWorkflowToList(workflow);
                }
            }
        }

        private void ToggleSelectedWorkflows(bool enabled)
        {
            WorkFlow[] selected = SelectedWorkflows.ToArray();

            string messageFormat;
            if (enabled)
            {
                string message = WorkflowsRes.EnableWarning;

                // Selected workflows that are still disabled are checked as if already enabled; if
                // the user declines the warning, nothing changes and nothing is logged.
                if (!ConfirmConflictingWorkflows(selected, message, true))
                    return;
                messageFormat = AuditTrailRes.WorkflowEnabledFormat;
            }
            else
            {
                messageFormat = AuditTrailRes.WorkflowDisabledFormat;
            }

            foreach (var workflow in SelectedWorkflows)
            {
                workflow.Enabled = enabled;
                Secure.WriteToAuditTrail(string.Format(messageFormat, workflow.Name));
            }
            Preferences.Workflows = Workflows;
        }


        /// <summary>
        /// Manually runs the selected workflows.
        /// </summary>
        private void RunSelectedWorkflows(object a)
        {
            // Taken on the UI thread, so the background task runs the workflows that were selected
            // when the command fired.
            var selected = SelectedWorkflows.ToArray();

            string message = WorkflowsRes.ManualRunWarning;
           
            if (ConfirmConflictingWorkflows(selected, message, true))
            {
                // Runs off the UI thread; the workflows are run in selection order, each Run call
                // returning before the next is made.
                Task.Factory.StartNew(() =>
                {
                   // A thread-pool thread does not carry the culture chosen in the localization
                   // engine, so it is copied here to keep resource strings produced during the run
                   // in that language.
                   Thread.CurrentThread.CurrentUICulture = LocalizeDictionary.Instance.Culture;
                    foreach (var workflow in selected)
                        workflow.Run();
                });
            }
        }

        private void AddWorkflowToList(WorkFlow workflow)
        {
            // Every trigger is switched on, so a new or duplicated workflow starts fully active.
            foreach (var trigger in workflow.Triggers)
                trigger.IsEnabled = true;

            Workflows.Add(workflow);
            workflow.Enabled = true;
            // Computed after Enabled is set, so the schedule reflects the active state.
            workflow.UpdateNextRunTime();

            Preferences.Workflows = Workflows;
            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowCreatedFormat, workflow.Name, GetWorkflowPropertiesString(workflow)));

        }

        /// <summary>
        /// Gives the dialog its own ViewService and EditWorkFlowVM, shows it modally through this
        /// window's service, and returns true only for a true dialog result; false or null count as
        /// cancelled.
        /// </summary>
        private bool DisplayEditDialog(WorkFlow workflow, bool isNew)
        {
            var dialog = new EditWorkFlowDialog();
            var service = new ViewService(dialog);
            var vm = new EditWorkFlowVM(workflow, service, isNew);
            dialog.DataContext = vm;
            return _viewService.ShowDialog(dialog) ?? false;
        }


        /// <summary>
        /// Builds the audit text: a name line, the triggers heading with one line per trigger
        /// holding its target and trigger descriptions, then the actions heading with each action
        /// name on its own line and no newline after the last.
        /// </summary>
        private string GetWorkflowPropertiesString(WorkFlow workflow)
        {
            var sb = new StringBuilder();
            sb.AppendLine(string.Format(WorkflowsRes.WorkflowDescNameFormat, workflow.Name));

            // Triggers
            sb.AppendLine(WorkflowsRes.WorkflowDescTriggersHeading);
            foreach(var t in workflow.Triggers)
            {
                var targetDescription = t.Target.GetDescription();
                sb.AppendLine(string.Format(WorkflowsRes.WorkflowDescTriggerPropertyFormat, targetDescription, t.Description));
            }

            // Actions
            sb.Append(WorkflowsRes.WorkflowDescActionsHeading);
            foreach (var a in workflow.Actions)
            {
                sb.AppendLine();
                sb.Append(a.Name);
            }
                
            return sb.ToString();
        }

        private bool ConfirmConflictingWorkflows(IEnumerable<WorkFlow> selectedWorkflows, string messageFormat, bool compareSelected)
        {
            // The set that would be active afterwards: every enabled workflow plus the selected
            // ones still disabled. For enabled A and B and a selected disabled C this gives A, B
            // and C; selected items already enabled appear once, through the first part.
            IEnumerable<WorkFlow> workflows = Workflows.Where(w => w.Enabled).Concat(selectedWorkflows.Where(w => !w.Enabled));
            // A workflow is listed when it conflicts with any other candidate, so both members of
            // each conflicting pair appear; being a lazy query, it is evaluated again by Any and
            // by the loop.
            var conflicting = workflows.Where(w => workflows.Any(x => w != x && w.ContainsConflictingDevices(x))).Distinct();
            if (conflicting.Any())
            {
                var sb = new StringBuilder();
                foreach (var workflow in conflicting)
                    sb.AppendLine(workflow.Name);
                // The newline-separated names fill the format placeholder of the passed message,
                // and only a Yes answer lets the caller proceed.
                if (MessageBox.Show(string.Format(messageFormat , sb), Resources.Warning, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                    return false;
            }

            return true;
        }

        #endregion
    }
}
