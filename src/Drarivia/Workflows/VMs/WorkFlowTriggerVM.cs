/*
 * Builds the state for editing a workflow trigger by pairing a target picker, seeded with the
 * source trigger's target, with instances of every trigger type from ActivatorHelper. When
 * editing, the generated instance of the source's type is replaced by the source itself, so its
 * settings survive.
 */
using System.Collections.ObjectModel;
using System.Linq;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Workflows.WorkFlowTriggers;

namespace LORRIRIA.Workflows.VMs
{
    public class WorkFlowTriggerVM : ViewModelViewServiceBase
    {

        public WorkFlowTriggerVM(WorkFlowTrigger sourceTrigger, ViewService service): base(service)
        {

            TargetVM = new WorkFlowTargetVM(service, sourceTrigger != null ? sourceTrigger.Target : null);
            AvailableTriggers = new Collection<WorkFlowTrigger>(ActivatorHelper.Activate<WorkFlowTrigger>());

            if (sourceTrigger != null)
            {
                AvailableTriggers.Remove(AvailableTriggers.FirstOrDefault(a => a.GetType() == sourceTrigger.GetType()));
                // The source is appended, so it appears last in the list rather than in its type's
                // original position.
                AvailableTriggers.Add(sourceTrigger);
                SelectedTrigger = sourceTrigger;
            }
            else
            {
                SelectedTrigger = AvailableTriggers.FirstOrDefault();
            }

        }

        public Collection<WorkFlowTrigger> AvailableTriggers { get; private set; }


        public WorkFlowTargetVM TargetVM { get; private set; }

        WorkFlowTrigger _SelectedTrigger;
        public WorkFlowTrigger SelectedTrigger 
        {
            get { return _SelectedTrigger; }
            set
            {
                // Reference comparison, so reassigning the same instance raises no change
                // notification.
                if (value == _SelectedTrigger) return;

                _SelectedTrigger = value;
                OnPropertyChanged("SelectedTrigger");
            }
        }
    }
}
