/*
 * Selects workflow target devices by serial number: IncludeInRule compares a device's SerialNumber
 * with Serial ignoring case, and the base GetTargets uses it to filter connected devices. Serial
 * is written to and read back from serialization data under the "Serial" key. Equality and
 * similarity also compare it ignoring case.
 */
using VelleNix;
using System;
using System.Runtime.Serialization;
using LORRIRIA.Properties;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
    [Serializable]
    public partial class SerialWorkFlowTarget : WorkFlowTarget, IEquatable<SerialWorkFlowTarget>
    {
        private const string SerialPropertyString = "Serial";
        private string _Serial;

        #region Serialization

        protected SerialWorkFlowTarget(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Walks every stored entry instead of calling GetString directly, so data without a
            // Serial entry leaves Serial null rather than throwing.
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;

                if (item.Name == SerialPropertyString)
                {
                    Serial = info.GetString(item.Name);
                }
            }
        }

        #endregion Serialization

        public override string Name => WorkflowsRes.SerialTargetName;

        public string Serial
        {
            get => _Serial;
            set
            {
                // The check is case-sensitive, so changing "abc" to "ABC" still raises the
                // notification.
                if (value == _Serial) return;

                _Serial = value;
                OnPropertyChanged(SerialPropertyString);
            }
        }

        public override bool IncludeInRule(Device d) => d.SerialNumber.Equals(Serial, StringComparison.InvariantCultureIgnoreCase);

        public override string GetDescription() => Serial;

        public override bool IsValid() => !string.IsNullOrWhiteSpace(Serial);

        public override WorkFlowTarget Clone() => new SerialWorkFlowTarget { Serial = Serial };

        /// <summary>
        /// An all-devices target counts as similar to any serial target. Targets that carry a
        /// serial are similar when the serials match ignoring case, e.g. "AB12" and "ab12".
        /// </summary>
        public override bool IsSimilar(WorkFlowTarget target)
        {
            if (target is AllDevicesWorkFlowTarget) return true;

            if (target is DeviceAndSerialWorkFlowTarget &&
                (target as DeviceAndSerialWorkFlowTarget).Serial.Equals(Serial, StringComparison.OrdinalIgnoreCase)) return true;

            if (target is SerialWorkFlowTarget &&
                (target as SerialWorkFlowTarget).Serial.Equals(Serial, StringComparison.OrdinalIgnoreCase)) return true;

            return false;
        }

        /// <summary>
        /// Only the serial is stored, because the base implementation writes nothing.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(SerialPropertyString, Serial);
        }

        #region Equallity

        public override bool Equals(object obj) => Equals(obj as SerialWorkFlowTarget);

        public bool Equals(SerialWorkFlowTarget other)
        {
            if (other is null) return false;
            return string.Equals(Serial, other.Serial, StringComparison.OrdinalIgnoreCase);
        }

        #endregion Equallity
    }
}
