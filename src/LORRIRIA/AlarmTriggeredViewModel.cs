using System;
using System.Collections.Generic;
using LORRIRIA.Alarming;
using LORRIRIA.Realtime;

namespace LORRIRIA
{
    /// <summary>
    /// An alarm rule that went off, as listed in the real-time alarm log.
    /// </summary>
    public class AlarmTriggeredViewModel
    {
        private readonly AlarmLogDialogEntry _entry;

        public AlarmTriggeredViewModel(AlarmLogDialogEntry entry)
        {
            _entry = entry;
        }

        /// <summary>
        /// Gets the log entry kept for this alarm.
        /// </summary>
        public AlarmLogDialogEntry Entry
        {
            get { return _entry; }
        }

        public AlarmRule Rule
        {
            get { return _entry.AlarmRule; }
        }

        public DateTime TriggerTime
        {
            get { return _entry.TriggerTime; }
        }

        public IEnumerable<AlarmConditionViewModel> Conditions
        {
            get { return _entry.Conditions; }
        }
    }
}
