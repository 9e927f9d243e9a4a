/*
 * Fires the trigger when devices are added to the connected-device collection. Every constructor,
 * including those for cloning and deserialization, runs Initialize. Initialize sets the
 * description and subscribes to Comm.ConnectedDevices through a weak event source. Added devices
 * for which IsMine is true go to OnTriggered, which applies the enabled and target checks.
 */
using VelleNix;
using MTControls.Helpers.WeakEventListener;
using LORRIRIA.Properties;
using LORRIRIA.Workflows.WorkFlowTargets;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    [Serializable]
    public class DeviceConnectedWorkFlowTrigger : AsyncWorkFlowTrigger
    {
        /// <summary>
        /// This field is not serialized. A deserialized instance gets a new source from the
        /// initializer and is subscribed again in Initialize.
        /// </summary>
        [NonSerialized]
        private CollectionChangedWeakEventSource _weakListener = new CollectionChangedWeakEventSource();

        #region Construction

        public DeviceConnectedWorkFlowTrigger() => Initialize();

        protected DeviceConnectedWorkFlowTrigger(DeviceConnectedWorkFlowTrigger trigger)
            : base(trigger) => Initialize();

        protected DeviceConnectedWorkFlowTrigger(SerializationInfo info, StreamingContext context)
            : base(info, context) => Initialize();

        #endregion Construction

        public override string Name => WorkflowsRes.ConnectTriggerName;

        private void Initialize()
        {
            UpdateDescription();

            _weakListener.CollectionChanged += AttachedDevices_CollectionChanged;
            _weakListener.SetEventSource(Comm.ConnectedDevices);
        }

        private void AttachedDevices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add actions fire; removals, resets, moves and replacements are ignored.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var device in e.NewItems.OfType<Device>().Where(a => a.IsMine()))
                {
                    var triggered = device;
                    OnTriggered(triggered);
                }
            }
        }

        public override WorkFlowTrigger Clone() => new DeviceConnectedWorkFlowTrigger(this);

        protected override void UpdateDescription()
        {
            // A missing target gets the same text as an all-devices target. Device-type targets
            // show their model string, and any other target uses its own GetDescription.
            if (Target == null || Target is AllDevicesWorkFlowTarget)
            {
                Description = WorkflowsRes.ConnectTriggerDescAll;
            }
            else if (Target is DeviceTypeWorkFlowTarget)
            {
                Description = string.Format(WorkflowsRes.ConnectTriggerDescType, (Target as DeviceTypeWorkFlowTarget).ModelString);
            }
            else
            {
                Description = string.Format(WorkflowsRes.ConnectTriggerDescFormat, Target.GetDescription());
            }
        }
    }
}
