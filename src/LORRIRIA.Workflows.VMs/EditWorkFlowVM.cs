/*
 * Lets a dialog edit a workflow without changing it until saved. The constructor copies the name
 * and the manual-start flag, and wraps clones of each trigger and action in view models. Save
 * writes everything back and closes the view. Commands add or remove rows but never remove the
 * last one of each list. SaveCommand is enabled only while CanSave finds a name and every row
 * complete and valid.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MTControls.Helpers;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Workflows.VMs
{
    /// <summary>
    /// Edits a copy of a workflow's name, triggers, actions and settings, and puts them into the workflow when saved.
    /// </summary>
    public class EditWorkFlowVM : ViewModelViewServiceBase
    {
        private readonly WorkFlow _workflow;
        private string _name;
        private bool _allowManualStart;

        public EditWorkFlowVM(WorkFlow workflow, ViewService service, bool isNew)
            : base(service)
        {
            _workflow = workflow;
            _name = workflow.Name;
            _allowManualStart = workflow.AllowManualStart;
            // Triggers and actions are cloned, so edits made in a cancelled dialog leave the
            // workflow's own objects untouched.
            Triggers = new ObservableCollection<WorkFlowTriggerVM>(workflow.Triggers.Select(t => new WorkFlowTriggerVM(t.Clone(), service)));
            Actions = new ObservableCollection<WorkFlowActionVM>(workflow.Actions.Select(a => new WorkFlowActionVM(a.Clone(), service)));
            // A new workflow with no triggers gets one blank trigger row and one blank action row
            // to fill in.
            if (isNew && Triggers.Count == 0)
            {
                Triggers.Add(new WorkFlowTriggerVM(null, service));
                Actions.Add(new WorkFlowActionVM(null, service));
            }
            // A workflow without its own settings is shown the default workflow settings; whether
            // they are overridden comes from its OverrideDefaultSettings flag.
            Settings = new WorkflowSettingsVM(service, workflow.Settings ?? Preferences.DefaultWorkflowSettings, null, workflow.OverrideDefaultSettings);

            AddTriggerCommand = new RelayCommand(_ => Triggers.Add(new WorkFlowTriggerVM(null, service)));
            // Removal is allowed only while more than one row remains, so at least one trigger and
            // one action stay.
            RemoveTriggerCommand = new RelayCommand(t => Triggers.Remove((WorkFlowTriggerVM)t), t => Triggers.Count > 1);
            AddActionCommand = new RelayCommand(_ => Actions.Add(new WorkFlowActionVM(null, service)));
            RemoveActionCommand = new RelayCommand(a => Actions.Remove((WorkFlowActionVM)a), a => Actions.Count > 1);
            SaveCommand = new RelayCommand(_ => Save(), _ => CanSave());
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public bool AllowManualStart
        {
            get { return _allowManualStart; }
            set
            {
                if (_allowManualStart == value)
                    return;
                _allowManualStart = value;
                OnPropertyChanged("AllowManualStart");
            }
        }

        public ObservableCollection<WorkFlowTriggerVM> Triggers { get; private set; }
        public ObservableCollection<WorkFlowActionVM> Actions { get; private set; }
        public WorkflowSettingsVM Settings { get; private set; }
        public ICommand AddTriggerCommand { get; private set; }
        public ICommand RemoveTriggerCommand { get; private set; }
        public ICommand AddActionCommand { get; private set; }
        public ICommand RemoveActionCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }

        private bool CanSave()
        {
            // The null checks on the trigger, target and action come before IsValid, and && stops
            // at the first false, so IsValid is never called on null.
            return !string.IsNullOrWhiteSpace(Name)
                && Triggers.All(t => t.SelectedTrigger != null && t.TargetVM.SelectedTarget != null && t.SelectedTrigger.IsValid() && t.TargetVM.SelectedTarget.IsValid())
                && Actions.All(a => a.SelectedAction != null && a.SelectedAction.Item.IsValid());
        }

        private void Save()
        {
            _workflow.Name = Name;
            _workflow.AllowManualStart = AllowManualStart;
            // Triggers are replaced in the dialog's order; each gets the chosen target and takes
            // the workflow's current Enabled state.
            _workflow.Triggers.Clear();
            foreach (var t in Triggers)
            {
                t.SelectedTrigger.Target = t.TargetVM.SelectedTarget;
                t.SelectedTrigger.IsEnabled = _workflow.Enabled;
                _workflow.Triggers.Add(t.SelectedTrigger);
            }
            _workflow.Actions.Clear();
            foreach (var a in Actions)
            {
                _workflow.Actions.Add(a.SelectedAction.Item);
            }
            _workflow.OverrideDefaultSettings = Settings.OverrideDefaultSettings;
            // Settings are stored only when overriding; otherwise null is kept, which the
            // constructor replaces with the defaults when the workflow is next edited.
            _workflow.Settings = Settings.OverrideDefaultSettings ? Settings.ToSettings() : null;
            ViewService.Close(true);
        }
    }
}
