using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using VelleNix;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
    /// <summary>
    /// A Device ID WorkflowTarget.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "Derived class field comparison.")]
    [Serializable]
    public class DeviceIDWorkFlowTarget : WorkFlowTarget, IEquatable<DeviceIDWorkFlowTarget>
    {
        #region Constants

        /// <summary>
        /// String representation of the DeviceID property.
        /// </summary>
        public const string DeviceIDPropertyString = "DeviceID";

        #endregion

        #region Fields

        /// <summary>
        /// Holds <see cref="DeviceID"/> information
        /// </summary>
        private string _DeviceID;

        #endregion

        #region Constructors

        ///<summary>
        /// Creates a <see cref="DeviceIDWorkFlowTarget"/> from a serialization stream
        ///</summary>
        ///<param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param>
        ///<param name="context">The destination <see cref="T:System.Runtime.Serialization.StreamingContext"/> for this serialization.</param>
        ///<exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Runtime.Serialization.SerializationInfo.FullTypeName"/> is null or 
        /// <see cref="P:System.Runtime.Serialization.SerializationInfo.AssemblyName"/> is null.</exception>
        ///<exception cref="T:System.Security.SecurityException">The caller does not have the required permission.</exception>
        public DeviceIDWorkFlowTarget(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Only the DeviceID entry is read. If it is missing, DeviceID stays null and IsValid
            // returns false.
            var enumerator = info.GetEnumerator();

            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;

                if (item.Name == DeviceIDPropertyString)
                {
                    DeviceID = info.GetString(item.Name);
                }
            }
        }

        #endregion

        #region Properties

        ///<summary>
        /// Gets and sets the <see cref="Device.ID"/> of targeted devices.
        ///</summary>
        public string DeviceID
        {
            get { return _DeviceID; }
            set
            {
                // An unchanged value returns here, so no change notification is raised.
                if (value == _DeviceID)
                {
                    return;
                }

                _DeviceID = value;
                OnPropertyChanged(DeviceIDPropertyString);
            }
        }

        /// <summary>
        /// Gets the name of the work flow target
        /// </summary>
        public override string Name
        {
            get { return Properties.WorkflowsRes.IDTargetName; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets a string describing the workflow target
        /// </summary>
        /// <returns>A string describing the workflow target</returns>
        public override string GetDescription()
        {
            // Returns the raw ID, which is null when it was never set.
            return DeviceID;
        }

        /// <summary>
        /// Checks if the WorkflowTarget is valid.
        /// </summary>
        /// <returns>True if the WorkflowTarget is valid, false otherwise</returns>
        public override bool IsValid()
        {
            return !string.IsNullOrWhiteSpace(DeviceID);
        }

        /// <summary>
        /// Checks whether the given device passes the device criteria
        /// </summary>
        /// <param name="d">Device to check for criteria</param>
        /// <returns>True if the device passes criteria, false otherwise</returns>
        public override bool IncludeInRule(Device d)
        {
            // Throws NullReferenceException when DeviceID is null, so the target should pass
            // IsValid first.
            return DeviceID.Equals(d.ID);
        }

        /// <summary>
        /// Deep clones the WorkflowTarget
        /// </summary>
        /// <returns>A deep clone of the WorkflowTarget</returns>   
        public override WorkFlowTarget Clone()
        {
            // The parameterless constructor leaves DeviceID null until it is copied in on the next
            // line.
            var clone = new DeviceIDWorkFlowTarget();

            clone.DeviceID = DeviceID;

            return clone;
        }

        /// <summary>
        /// Checks if this target can be considered a part of the given target(this target does not take precedent)
        /// </summary>
        /// <param name="target">Target to check for similarity with</param>
        /// <returns>True if this target can be considered a part of the given target, false otherwise</returns>
        public override bool IsSimilar(WorkFlowTarget target)
        {
            if (target is AllDevicesWorkFlowTarget)
            {
                return true;
            }

            // The cast yields null for every other type, so device-and-serial targets never count
            // as similar even though they can carry an ID.
            var t = target as DeviceIDWorkFlowTarget;

            // IDs are compared ignoring case. A non-null target whose DeviceID is null makes this
            // throw.
            if (t != null && t.DeviceID.Equals(DeviceID, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Populates a serialization object with DeviceIDTarget's  property
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base writes its own entries first. The deserialization constructor reads only
            // the DeviceID key and leaves the rest to the base.
            base.GetObjectData(info, context);
            info.AddValue(DeviceIDPropertyString, DeviceID);
        }

        #endregion

        #region IEquatable Interface
        // Required for visual studio rule compliance

        ///<summary>
        ///Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
        ///</summary>
        ///
        ///<returns>
        ///true if the specified object  is equal to the current object; otherwise, false.
        ///</returns>
        ///
        ///<param name="obj">The <see cref="T:System.Object"></see> to compare with the current <see cref="T:System.Object"></see>. </param><filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            return Equals(obj as DeviceIDWorkFlowTarget);
        }

        /// <summary>
        /// Return if the classes are equal, but all of its members are not.
        /// </summary>
        /// <param name="other">Object to compare to</param>
        /// <returns>True if the objects are of the same type and are equal, false otherwise.</returns>
        public bool Equals(DeviceIDWorkFlowTarget other)
        {
            if (other == null)
            {
                return false;
            }

            // Compared ignoring case, so "ab" and "AB" are equal, and two unset (null) IDs are
            // equal too.
            return string.Equals(DeviceID, other.DeviceID, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        /// <summary>
        /// Leaves DeviceID null. Clone relies on this and sets the ID afterwards.
        /// </summary>
        public DeviceIDWorkFlowTarget()
        {
        }
    }
}
