using VelleNix;
using LORRIRIA.Security;
using LORRIRIA.Workflows.WorkFlowTargets;
using System;
using System.Runtime.Serialization;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    /// <summary>
    /// This structure represents the information required by a generic workflow trigger. 
    /// </summary>
    [Serializable()]
    public abstract class WorkFlowTrigger : MTCommon.NotifyPropertyChangedBase, IComparable, ISerializable
    {
        #region Constructors
        /// <summary>
        /// This must match the name written in GetObjectData, or saved targets are no longer read
        /// back.
        /// </summary>
        const string TargetPropertyString = "Target";
        /// <summary>
        /// Basic constructor, just handles trigger target.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected WorkFlowTrigger(SerializationInfo info, StreamingContext context)
        {
            // The entries are scanned instead of calling GetValue directly because GetValue throws
            // SerializationException when the name is absent. Without the entry, Target stays
            // null. Setting Target here goes through the property, so the virtual
            // UpdateDescription runs before any derived constructor body.
            foreach (SerializationEntry se in info)
            {
                if (se.Name == TargetPropertyString) //Prior revision-proofing; this didn't dependably exist before and not in all trigger types.
                    Target = (WorkFlowTarget)info.GetValue(se.Name, typeof(WorkFlowTarget));
            }
        }

        /// <summary>
        /// This leaves Target null and IsEnabled false until they are assigned.
        /// </summary>
        protected WorkFlowTrigger()
        {
        }

        /// <summary>
        /// Copies another trigger's target.
        /// </summary>
        protected WorkFlowTrigger(WorkFlowTrigger trigger)
        {
            // The copy gets its own cloned target, so changing one trigger's target does not
            // affect the other. A null target stays null.
            Target = trigger.Target == null ? null : trigger.Target.Clone();
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets the name of the workflow trigger. Descendants must provide this as required.
        /// </summary>
        public abstract string Name { get; }

        private string _Description;
        /// <summary>
        /// Returns a user-friendly summary or description of the trigger. Descendants may override this property as needed.
        /// </summary>
        public string Description
        {
            // Each read first calls UpdateDescription, so an override can refresh the text through
            // the protected setter before it is returned.
            get { UpdateDescription(); return _Description; }
            protected set
            {
                // Unchanged text returns early, so no PropertyChanged is raised.
                if (value == _Description)
                    return;

                _Description = value;
                OnPropertyChanged("Description");
            }
        }

        private WorkFlowTarget _Target;
        public WorkFlowTarget Target
        {
            get { return _Target; }
            set
            {
                // Assigning the same target again does nothing and raises no notification.
                if (value == _Target)
                    return;

                _Target = value;
                // The description is refreshed before the Target change is announced, so listeners
                // see matching text.
                UpdateDescription();
                OnPropertyChanged("Target");
            }
        }

        private bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled.Equals(value))
                {
                    return;
                }
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Returns a clone of this workflow trigger.
        /// </summary>
        /// <returns>WorkFlowTrigger - Descendants should return a complete and deep copy of themselves. This language feature is notoriously unreliable and typically doesn't do that without effort on the object developer's part. Not all types can support perfect deep copies.</returns>
        public abstract WorkFlowTrigger Clone();

        /// <summary>
        /// Compares this WorkFlowTrigger to another WorkFlowTrigger object.
        /// </summary>
        /// <param name="obj">Object - The other WorkFlowTrigger to which to compare this WorkFlowTrigger.</param>
        /// <returns>Integer - If less than zero, this is less than the compared object. If zero, then the two objects are equal. If greater than zero, this is greater than the other.</returns>
        public int CompareTo(object obj)
        {
            // Null sorts before any trigger, as IComparable expects.
            if (obj == null)
                return 1;

            // Anything other than a WorkFlowTrigger throws InvalidCastException. Only Name is
            // compared, with culture-sensitive string.Compare, so two triggers with the same name
            // compare as 0.
            WorkFlowTrigger otherWorkflowTrigger = (WorkFlowTrigger)obj;
            return string.Compare(this.Name, otherWorkflowTrigger.Name);
        }

        /// <summary>
        /// A method that can be used to verify whether the complete object is valid in its current state. This can be verified during/after the configuration phase.
        /// </summary>
        /// <returns>True, valid. False, invalid.</returns>
        public virtual bool IsValid() => true;

        /// <summary>
        /// Provides a target of properties one might (but possibly shouldn't) rely on: the object on which this trigger is built.
        /// </summary>
        [Obsolete("Each derived type must implement its own local functionality to properly test the device/target relationship and properties.")]
        protected T TargetDevice<T>() where T : VelleNix.Device
        {
            //Base type check to work with Setting proper serialization to not return null on untested conditions.
            //(e.g. if from deserialization, Target hasn't been applied yet)
            if (Target is ChannelTarget && Target.Devices.Count > 0)
                return Target.Devices[0] as T;
            else //fall-back to the old scheme.
                return null;
        }

        /// <summary>
        /// Evaluates whether a device should be tested against this workflow (that is, does this device fall within inclusion and exclusion rules given by the trigger's associated target?)
        /// </summary>
        /// <param name="d">VelleNix.Device - The device to test.</param>
        /// <returns>Boolean - True, this device should be included in the following workflow evaluation. False, this device is not to be evaluated in this workflow instance.</returns>
        public bool TestTarget(Device d)
        {
            // Without a target no device can be judged, so this throws rather than include or
            // exclude by default.
            if (Target == null)
                throw new ArgumentNullException("Target");

            return Target.IncludeInRule(d);
        }

        /// <summary>
        /// Generates a user-friendly summary of the trigger. Descendants may extend this functionality as needed. Callers should see the Description property to view this string.
        /// </summary>
        protected virtual void UpdateDescription()
        {
        }
        #endregion Methods

        #region ISerializable Members
        /// <summary>
        /// Directly called by the BinaryFormatter during file loads and saves. This allows for better revision handling.
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Overrides must call this base method, or Target is not written and loads back as
            // null.
            info.AddValue("Target", Target);
        }
        #endregion ISerializable Members
    }
} // end namespace
