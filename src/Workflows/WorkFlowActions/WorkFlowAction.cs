using System;
using System.Runtime.Serialization;

using MTCommon;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    public abstract class WorkFlowAction : NotifyPropertyChangedBase, IComparable, ISerializable
    {
        public abstract string Name { get; }

        public abstract void Execute(WorkFlowExecutionResult result);

        /// <summary>
        /// All workflow actions must be able to clone themselves.
        /// </summary>
        public abstract WorkFlowAction Clone();

        /// <summary>
        /// Comparison method to sort workflow actions according to name
        /// </summary>
        public int CompareTo(Object obj)
        {
            // Null sorts before any action.
            if (obj == null)
            {
                return 1;
            }

            // The cast throws if obj is not a WorkFlowAction.
            WorkFlowAction other = (WorkFlowAction)obj;
            // Culture-sensitive comparison by display name, and a null name sorts first.
            return string.Compare(this.Name, other.Name);
        }

        /// <summary>
        /// Validates other arguments for controls to be testing against
        /// </summary>
        /// <returns>False if invalid, true otherwise</returns>
        public virtual bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Overrides call this first and then add their own keys.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        protected WorkFlowAction()
        {
        }

        /// <summary>
        /// Reads nothing. Subclasses restore their own entries.
        /// </summary>
        protected WorkFlowAction(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
