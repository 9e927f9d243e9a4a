using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using VelleNix;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
    /// <summary>
    /// All Devices WorkflowTarget.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "Derived class field comparison.")]
    [Serializable]
    public class AllDevicesWorkFlowTarget : WorkFlowTarget, IEquatable<AllDevicesWorkFlowTarget>
    {
        /// <summary>
        /// Used when a target that matches every device is created; the type holds no state of its
        /// own.
        /// </summary>
        public AllDevicesWorkFlowTarget()
        {
        }

        /// <summary>
        /// Reads the target back from a saved workflow.
        /// </summary>
        protected AllDevicesWorkFlowTarget(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Properties

        /// <summary>
        /// Gets the name of the work flow target
        /// </summary>
        public override string Name
        {
            // The name comes from the resource alone, so it is the same for every instance.
            get { return Properties.WorkflowsRes.AllTargetName; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Checks whether the given device passes the device criteria
        /// </summary>
        /// <param name="d">Device to check for criteria</param>
        /// <returns>True if the device passes criteria, false otherwise</returns>
        public override bool IncludeInRule(Device d)
        {
            // No criteria apply here, so every device passes.
            return true;
        }

        /// <summary>
        /// Gets a string describing the workflow target
        /// </summary>
        /// <returns>A string describing the workflow target</returns>
        public override string GetDescription()
        {
            return Name;
        }

        /// <summary>
        /// Deep clones the WorkflowTarget
        /// </summary>
        /// <returns>A deep clone of the WorkflowTarget</returns>   
        public override WorkFlowTarget Clone()
        {
            return this;
        }

        /// <summary>
        /// Checks if this target can be considered a part of the given target(this target does not take precedent)
        /// </summary>
        /// <param name="target">Target to check for similarity with</param>
        /// <returns>True if this target can be considered a part of the given target, false otherwise</returns>
        public override bool IsSimilar(WorkFlowTarget target)
        {
            // Returns true without looking at the argument, so any target, even null, gives true.
            return true;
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
            // Null and objects of other types become null through the cast, which the typed
            // overload turns into false.
            return Equals(obj as AllDevicesWorkFlowTarget);
        }

        ///<summary>
        ///Serves as a hash function for a particular type. 
        ///</summary>
        ///
        ///<returns>
        ///A hash code for the current <see cref="T:System.Object"></see>.
        ///</returns>
        ///<filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Return if the classes are equal, but all of its members are not.
        /// </summary>
        /// <param name="other">Object to compare to</param>
        /// <returns>True if the objects are of the same type and are equal, false otherwise.</returns>
        public bool Equals(AllDevicesWorkFlowTarget other)
        {
            // The type carries no fields, so any two non-null instances count as equal.
            return (other != null);
        }

        #endregion
    }
}
