/*
 * Adds a double Value to a synchronous trigger and stores it under the "Value" key after the base
 * data. Setting a different Value raises a change notification and then calls UpdateDescription,
 * so subclasses can show it in their text.
 */
using System;
using System.Runtime.Serialization;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    [Serializable]
    public abstract class SingleDoubleWorkFlowTrigger : SyncWorkFlowTrigger
    {
        #region Construction

        protected SingleDoubleWorkFlowTrigger(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Walks every entry, so data without a Value entry leaves it at 0 instead of throwing.
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;

                if (item.Name == ValuePropertyString)
                {
                    Value = info.GetDouble(item.Name);
                }
            }
        }

        #endregion Construction

        private const string ValuePropertyString = "Value";
        private double _Value;

        public double Value
        {
            get => _Value;
            set
            {
                // This is an exact comparison. NaN never equals itself, so assigning NaN always
                // notifies.
                if (value == _Value) return;

                _Value = value;
                OnPropertyChanged(ValuePropertyString);

                UpdateDescription();
            }
        }

        #region Serialization

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(ValuePropertyString, Value);
        }

        #endregion Serialization
    }
}
