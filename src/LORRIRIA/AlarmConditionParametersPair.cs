/*
 * Pairs one AlarmCondition with a mutable list of MetAlarmCondition results that callers append to
 * through DeviceResults.
 */
using System.Collections.Generic;
using System.Text;
using LORRIRIA.Alarming;

namespace LORRIRIA
{
    public class AlarmConditionParametersPair
    {
        private readonly AlarmCondition _condition;
        private readonly IList<MetAlarmCondition> _deviceResults;

        public AlarmConditionParametersPair(AlarmCondition condition)
        {
            _condition = condition;
            _deviceResults = new List<MetAlarmCondition>();
        }

        public AlarmCondition Condition
        {
            get { return _condition; }
        }

        public IList<MetAlarmCondition> DeviceResults
        {
            get { return _deviceResults; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(_condition.ToString());
            foreach (MetAlarmCondition condition in _deviceResults)
            {
                // Each result goes on its own line indented by one tab, after the condition's
                // line; a condition with two results gives three lines.
                sb.AppendLine("\t"+condition.ToString());
            }
            return sb.ToString();
        }
    }
}
