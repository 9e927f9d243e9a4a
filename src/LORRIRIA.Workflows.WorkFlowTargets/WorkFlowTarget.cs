using VelleNix;
using MTCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
    public abstract partial class WorkFlowTarget : NotifyPropertyChangedBase, IComparable, ISerializable
    {
        public abstract string Name { get; }

        public virtual string ShortName => Name;

        /// <summary>
        /// Tests whether a given device should be included in
        /// the list of targets.
        /// </summary>
        public abstract bool IncludeInRule(Device d);

        public abstract WorkFlowTarget Clone();

        /// <summary>
        /// Gets the description of the target rule, but directly from
        /// derived classes instead of in the Name field.
        /// </summary>
        public abstract string GetDescription();

        #region methods

        public abstract bool IsSimilar(WorkFlowTarget target);

        /// <summary>
        /// A null argument sorts this target after it, and a non-WorkFlowTarget argument throws
        /// InvalidCastException. Ordering is by Name, culture-sensitive.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            WorkFlowTarget workFlowTarget = (WorkFlowTarget)obj;
            return string.Compare(Name, workFlowTarget.Name);
        }

        public virtual bool IsValid() => true;

        /// <summary>
        /// Lazy, so each enumeration re-reads Comm.ConnectedDevices. A device must be IsMine,
        /// COM-connected and pass IncludeInRule.
        /// </summary>
        public IEnumerable<Device> GetTargets() => Comm.ConnectedDevices.Where(val => val.IsMine() && val.COMConnected && IncludeInRule(val));

        #endregion methods

        #region Serialization

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) { }

        #endregion Serialization
    }
}
