using MTCommon.Extensions;
using LORRIRIA.Properties;
using System;
using System.Collections.ObjectModel;

namespace LORRIRIA.Alarming
{
    /// <summary>
    /// Encapsulates a rule for a alarm, with firing conditions and actions to take.
    /// </summary>
    [Serializable]
    public class AlarmRule : MTCommon.NotifyPropertyChangedBase, ICloneable
    {
        #region Fields

        /// <summary>
        /// Gets or sets the name of the alarm
        /// </summary>
        private string _name = string.Empty;

        /// <summary>
        /// Gets or sets a value indicating whether this alarm is enabled.
        /// </summary>
        private bool _enabled;

        /// <summary>
        /// Gets or sets if this alarm rules should trigger if all of it's conditions are met.
        /// </summary>
        private bool _allConditions;

        /// <summary>
        /// Gets or sets the list of conditions for this alarm.
        /// </summary>
        private ObservableCollection<AlarmCondition> _alarmConditions;

        /// <summary>
        /// Gets or sets the list of actions for this alarm.
        /// </summary>
        private ObservableCollection<AlarmAction> _actions;

        /// <summary>
        /// Gets or sets the alarm action frequency
        /// </summary>
        private AlarmActionFrequency _actionFrequency;

        /// <summary>
        /// Custom Alarm Action Time
        /// </summary>
        private int _customAlarmActionTime = 1;

        /// <summary>
        /// Custom Alarm Action Interval
        /// </summary>
        private AlarmRuleThresholdInterval _customAlarmActionInterval = AlarmRuleThresholdInterval.Minutes;

        /// <summary>
        /// Gets or sets if this alarm rule has been triggered
        /// </summary>
        [NonSerialized]
        private bool _triggered = false;

        /// <summary>
        /// Gets or sets the datetime the last time this alarm rule was triggered
        /// </summary>
        [NonSerialized]
        private DateTime _lastTrigger = DateTimeExtensions.MinValueUTC;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the AlarmRule class.
        /// </summary>
        public AlarmRule()
        {
            // A new rule starts with one empty condition and one empty action, enabled and
            // requiring all conditions.
            AlarmConditions = new ObservableCollection<AlarmCondition>();
            AlarmConditions.Add(new AlarmCondition());
            Actions = new ObservableCollection<AlarmAction>() { new AlarmAction() };
            Enabled = true;
            AllConditions = true;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the name for the rule.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // The change notification is raised even when the name is unchanged.
                if (value != _name)
                {
                    this._name = value;
                }

                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this alarm is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                OnPropertyChanged("Enabled");
            }
        }

        /// <summary>
        /// Gets or sets if this alarm rules should trigger if all of it's conditions are met.
        /// </summary>
        public bool AllConditions
        {
            get { return _allConditions; }
            set
            {
                _allConditions = value;
                OnPropertyChanged("AllConditions");
            }
        }

        /// <summary>
        /// Gets or sets the alarm action frequency
        /// </summary>
        public AlarmActionFrequency ActionFrequency
        {
            get { return _actionFrequency; }
            set
            {
                _actionFrequency = value;
                OnPropertyChanged("ActionFrequency");
            }
        }

        /// <summary>
        /// Gets or sets the custom alarm action time.
        /// </summary>
        public int CustomAlarmActionTime
        {
            get { return _customAlarmActionTime; }
            set
            {
                _customAlarmActionTime = value;
                OnPropertyChanged("CustomAlarmActionTime");
            }
        }

        /// <summary>
        /// Gets or sets the custom alarm action interval.
        /// </summary>
        public AlarmRuleThresholdInterval CustomAlarmActionInterval
        {
            get { return _customAlarmActionInterval; }
            set
            {
                _customAlarmActionInterval = value;
                OnPropertyChanged("CustomAlarmActionInterval");
            }
        }

        /// <summary>
        /// Gets or sets the list of conditions for this alarm.
        /// </summary>
        public ObservableCollection<AlarmCondition> AlarmConditions
        {
            get { return _alarmConditions; }
            set
            {
                // Replacing the collection raises no change notification, so bindings keep the old
                // instance. Actions behaves the same way.
                _alarmConditions = value;
            }
        }

        /// <summary>
        /// Gets or sets the list of actions for this alarm.
        /// </summary>
        public ObservableCollection<AlarmAction> Actions
        {
            get { return _actions; }
            set
            {
                _actions = value;
            }
        }

        /// <summary>
        /// Gets or sets if this alarm rule has been triggered
        /// </summary>
        public bool HasTriggered
        {
            // Trigger state is runtime only and not serialized. After binary deserialization,
            // which runs no constructor, these fields hold their type defaults rather than their
            // initializers.
            get { return _triggered; }
            set { _triggered = value; }
        }

        /// <summary>
        /// Gets or sets the datetime the last time this alarm rule was triggered
        /// </summary>
        public DateTime LastTrigger
        {
            get { return _lastTrigger; }
            set { _lastTrigger = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Clones this alarm rule.
        /// </summary>
        /// <returns>Cloned alarm rule.</returns>
        public object Clone()
        {
            // The constructor's default condition and action are replaced by the collections built
            // below.
            AlarmRule a = new AlarmRule();

            a.Name = this.Name;
            a.Enabled = this.Enabled;
            a.AllConditions = this.AllConditions;
            a.ActionFrequency = this.ActionFrequency;
            a.CustomAlarmActionTime = this.CustomAlarmActionTime;
            a.CustomAlarmActionInterval = this.CustomAlarmActionInterval;
            // Trigger state is copied as well, so the clone reports the same trigger state as the
            // source.
            a.HasTriggered = this.HasTriggered;
            a.LastTrigger = this.LastTrigger;

            a.AlarmConditions = new ObservableCollection<AlarmCondition>();

            foreach (AlarmCondition condition in this.AlarmConditions)
            {
                // GetBasicClone leaves Amount and Reading at their defaults, so they are copied
                // here.
                var conditionClone = (AlarmCondition)condition.GetBasicClone();
                conditionClone.Amount = condition.Amount;
                conditionClone.Reading = condition.Reading;
                a.AlarmConditions.Add(conditionClone);
            }

            a.Actions = new ObservableCollection<AlarmAction>();
            foreach (AlarmAction action in this.Actions)
            {
                // Contact and ExecutablePath are set from the source after the basic clone.
                var actionFull = (AlarmAction)action.GetBasicClone();
                actionFull.Contact = action.Contact;
                actionFull.ExecutablePath = action.ExecutablePath;
                a.Actions.Add(actionFull);
            }

            return a;
        }

        #endregion Methods
    }
}
