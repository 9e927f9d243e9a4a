using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using MTCommon.Extensions;
using LORRIRIA.Workflows.WorkFlowTargets;

namespace LORRIRIA.Workflows.VMs
{
    /// <summary>
    /// Sentinel entry shown last in the target list. Picking it opens the device model dialog
    /// instead of becoming a real target, so it never matches or includes any device.
    /// </summary>
    public class WorkFlowTargetSelection : WorkFlowTarget
    {
        public override string Name
        {

            get { return Properties.Resources.ChooseDeviceModel; }
        }

        public override string GetDescription()
        {
            return string.Empty;
        }

        public override WorkFlowTarget Clone()
        {
            // The sentinel holds no state, so the same instance is returned.
            return this;
        }

        public override bool IsSimilar(WorkFlowTarget target)
        {
            return false;
        }

        public override bool IncludeInRule(VelleNix.Device d)
        {
            return false;
        }
    }
    public class WorkFlowTargetVM : Helper_Classes.ViewModelViewServiceBase
    {

        readonly ObservableCollection<WorkFlowTarget> _deviceTargets;

        public WorkFlowTargetVM(Helper_Classes.ViewService service, WorkFlowTarget sourceTarget) : base(service)
        {
            AvailableTargets = new CompositeCollection();

            _deviceTargets = new ObservableCollection<WorkFlowTarget>();
            //we always have the option to launch at all devices
            _deviceTargets.Add(new AllDevicesWorkFlowTarget());
            //add all devices we have the possiblity to configure (doesn't mean we will in the future)
            var models = ActiveConnections.Current.Where(a => Extensions.IsMine(a)).Select(a => new DeviceAndSerialWorkFlowTarget(a));
            _deviceTargets.AddMany(models);

            //Selected will need to be the target in the workflow (if we are paltform/in admin) or the connected device (in the wizard)
            if (sourceTarget != null)
            {
                // Matched by Equals, so an equal device entry is selected instead of adding a
                // duplicate.
                var childTarget = _deviceTargets.FirstOrDefault(a => a.Equals(sourceTarget));
                if (childTarget != null)
                {
                    SelectedTarget = childTarget;
                }
                else
                {
                    // A source target with no matching connected device is appended so it can
                    // still be selected.
                    _deviceTargets.Add(sourceTarget);
                    SelectedTarget = sourceTarget;
                }
            }
            else
            {
                SelectedTarget = _deviceTargets.FirstOrDefault();
            }

            var collection = new CollectionContainer {Collection = _deviceTargets};

            AvailableTargets.Add(collection);
            // Added after the device container, so the sentinel always stays the last entry.
            AvailableTargets.Add(new WorkFlowTargetSelection());
            
        }

        public CompositeCollection AvailableTargets { get; private set; }

        WorkFlowTarget _SelectedTarget;
        public WorkFlowTarget SelectedTarget
        {
            get { return _SelectedTarget; }
            set
            {
                if (value == _SelectedTarget) return;

                var oldValue = _SelectedTarget;

                // The sentinel is stored until the deferred reset below runs, so the getter
                // returns it while the dialog is open.
                _SelectedTarget = value;

                //Choose a device model
                if (value is WorkFlowTargetSelection)
                {

                    var ed = new DeviceSelectionDialog();
                    // Seeds the dialog with the model of the previous target, when it has one.
                    if (oldValue is DeviceTypeWorkFlowTarget)
                        ed.Model = (oldValue as DeviceTypeWorkFlowTarget).DeviceModel;
                    else if (oldValue is DeviceAndSerialWorkFlowTarget)
                        ed.Model = (oldValue as DeviceAndSerialWorkFlowTarget).Model;

                    WorkFlowTarget newSelection;
                    if (ViewService.ShowDialog(ed) == true)
                    {
                        var newTarget = ed.UseSerial
                            ? (WorkFlowTarget) new DeviceAndSerialWorkFlowTarget(ed.Model, ed.Serial)
                            : new DeviceTypeWorkFlowTarget(ed.Model);

                        //check to see if we already have this target

                        newSelection = _deviceTargets.FirstOrDefault(a => a.Equals(newTarget));
                        // Reuses an equal existing entry so repeated picks don't grow the list.
                        if (newSelection == null)
                        {
                            //add the target
                            _deviceTargets.Add(newTarget);
                            newSelection = newTarget;
                        }

                    }
                    else
                    {
                        // On cancel the previous target is restored, which may be null.
                        newSelection = oldValue;
                    }

                    //this is a cheap hack to get around a stupid wpf binding issue. It firstly displays the Choose device model selection instead
                    //of the STRING value we want it to display. Strangely, ONLY if this is changed in the main window does it switch to the 
                    //string error message. It effectively creates some kind of race condition causing new message bindings to override
                    //old ones. So what we are doing here is running at context idle which should allow the message binding to fire first.

                    Application.Current.Dispatcher.BeginInvoke(new Action(()=>
                    {
                        // Writes the field directly so the setter's sentinel branch can't run
                        // again and reopen the dialog.
                        _SelectedTarget = newSelection;
                        OnPropertyChanged("SelectedTarget");
                    }), DispatcherPriority.ContextIdle);
                    // Skips the immediate notification; listeners are told only once the deferred
                    // reset has run.
                    return;
                }

                
                OnPropertyChanged("SelectedTarget");
            }
        }
    }
}
