/*
 * Keeps one automation workflow: triggers that decide when it runs, actions it runs in order, and
 * the run state shown to bound views. A one-shot timer re-arms itself just past each wall-clock
 * minute and tests the synchronous triggers, while asynchronous triggers raise events that start a
 * run directly. Both paths, and a manual Run, meet in ExecuteActions, which retries each failed
 * action, records the result and starts failure notifications. Serialization writes the
 * configuration only, and restoring it holds triggers, actions and the enabled flag in staging
 * fields until OnDeserialized applies them in a set order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using VelleNix;
using LORRIRIA.Email;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using LORRIRIA.Workflows.WorkFlowActions;
using LORRIRIA.Workflows.WorkFlowTriggers;
using MTCommon;
using MTControls.Helpers.WeakEventListener;

namespace LORRIRIA.Workflows
{
    [Serializable]
    public class WorkFlow : NotifyPropertyChangedBase, ISerializable
    {
        /// <summary>
        /// Staging values filled by the deserialization constructor and applied only in
        /// OnDeserialized, so no timer or trigger is enabled before the object graph is complete.
        /// </summary>
        private bool _deserializedEnabled;
        private string _deserializedLastResultResourceString;
        private IList<WorkFlowTrigger> _deserializedTriggers;
        private IList<WorkFlowAction> _deserializedActions;

        private const string NamePropertyString = "Name";
        private const string EnabledPropertyString = "Enabled";
        private const string TriggerModePropertyString = "TriggerMode";
        private const string AllowManualStartPropertyString = "AllowManualStart";
        private const string NextRunTimePropertyString = "NextRunTime";
        private const string LastRunTimePropertyString = "LastRunTime";
        private const string LastRunResultPropertyString = "LastRunResult";
        private const string TriggersPropertyString = "Triggers";
        private const string ActionsPropertyString = "Actions";
        private const string SettingsPropertyString = "Settings";
        private const string OverrideDefaultSettingsPropertyString = "OverrideDefaultSettings";
        private const int DATA_CHECK_INTERVAL_SECONDS = 60;

        /// <summary>
        /// One-shot timer, created on the first enable and re-armed after every tick while the
        /// workflow stays enabled.
        /// </summary>
        public Timer _timer;

        #region Private Fields

        /// <summary>
        /// Asynchronous triggers currently subscribed to trigger_Triggered, kept because a Reset
        /// event carries no OldItems to unsubscribe from.
        /// </summary>
        public List<AsyncWorkFlowTrigger> _oldTriggers = new List<AsyncWorkFlowTrigger>();

        private WorkFlowTriggerMode _TriggerMode;
        private string _Name;
        private bool _Enabled;
        private bool _allowManualStart = true;
        private WorkflowStatus _status;
        private string _triggersSummary;
        private DateTime _nextRunTime;
        private DateTime _lastRunTime;
        private string _lastRunResult;
        private bool _overrideDefaultSettings;
        private WorkflowSettings _settings;
        /// <summary>
        /// Reports changes to Triggers through a weak event source, so the collection holds no
        /// strong reference to this workflow.
        /// </summary>
        private CollectionChangedWeakEventSource _weakListener = new CollectionChangedWeakEventSource();
        private WorkFlowAction _lastFailedAction;
        private Exception _lastException;

        #endregion

        #region Constructor

        /// <summary>
        /// Starts with trigger mode Or, empty collections and Enabled false, so no timer runs until
        /// Enabled is set.
        /// </summary>
        public WorkFlow()
        {
            Name = String.Empty;
            TriggerMode = WorkFlowTriggerMode.Or;
            Actions = new List<WorkFlowAction>();
            Triggers = new ObservableCollection<WorkFlowTrigger>();
            // The handler is attached before the source is set so that later changes to Triggers
            // reach Triggers_CollectionChanged.
            _weakListener.CollectionChanged += Triggers_CollectionChanged;
            _weakListener.SetEventSource(Triggers);
            TriggersSummary = String.Empty;
            LastRunResult = String.Empty;
        }

        /// <summary>
        /// Calls the default constructor first so the collections and trigger listener exist before
        /// any entry is read. Entries with unknown names are skipped, and absent ones keep their
        /// constructor defaults.
        /// </summary>
        private WorkFlow(SerializationInfo info, StreamingContext context) : this()
        {
            foreach (var entry in info)
            {
                switch (entry.Name)
                {
                    case NamePropertyString:
                        Name = info.GetString(entry.Name);
                        break;
                    case EnabledPropertyString:
                        // Stored in the staging field instead of the property, because the
                        // property setter would start the timer and enable triggers before they
                        // are restored.
                        _deserializedEnabled = info.GetBoolean(entry.Name);
                        break;
                    case TriggerModePropertyString:
                        TriggerMode = (WorkFlowTriggerMode) info.GetValue(entry.Name, typeof (WorkFlowTriggerMode));
                        break;
                    case AllowManualStartPropertyString:
                        AllowManualStart = info.GetBoolean(entry.Name);
                        break;
                    case TriggersPropertyString:
                        _deserializedTriggers = (IList<WorkFlowTrigger>)info.GetValue(entry.Name, typeof(IList<WorkFlowTrigger>));
                        break;
                    case ActionsPropertyString:
                        _deserializedActions = (IList<WorkFlowAction>)info.GetValue(entry.Name, typeof(IList<WorkFlowAction>));
                        break;
                    case SettingsPropertyString:
                        _settings = (WorkflowSettings)info.GetValue(entry.Name, typeof(WorkflowSettings));
                        break;
                    case OverrideDefaultSettingsPropertyString:
                        _overrideDefaultSettings = info.GetBoolean(entry.Name);
                        break;
                }
            }
        }

        #endregion

        #region Properties

        public IList<WorkFlowAction> Actions { get; private set; }
        public ObservableCollection<WorkFlowTrigger> Triggers { get; private set; }

        public WorkFlowTriggerMode TriggerMode
        {
            get { return _TriggerMode; }
            set
            {
                if (value == _TriggerMode)
                    return;
                _TriggerMode = value;
                OnPropertyChanged(TriggerModePropertyString);
            }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                if (value == _Name)
                    return;
                _Name = value;
                OnPropertyChanged(NamePropertyString);
            }
        }

        /// <summary>
        /// Enabling starts the timer, marks the workflow Ready and recomputes the next run time;
        /// disabling stops the timer and marks it Disabled. Either way each trigger's IsEnabled
        /// follows the new value.
        /// </summary>
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                if (value == _Enabled)
                    return;
                _Enabled = value;

                if (value)
                {
                    StartTimer();
                    Status = WorkflowStatus.Ready;
                    UpdateNextRunTime();
                }
                else
                {
                    StopTimer();
                    Status = WorkflowStatus.Disabled;
                }

                foreach (var trigger in Triggers)
                {
                    trigger.IsEnabled = value;
                }

                OnPropertyChanged(EnabledPropertyString);
            }
        }

        public bool AllowManualStart
        {
            get { return _allowManualStart; }
            set
            {
                if (_allowManualStart.Equals(value))
                    return;
                _allowManualStart = value;
                OnPropertyChanged(AllowManualStartPropertyString);
            }
        }

        public WorkflowStatus Status
        {
            get { return _status; }
            private set
            {
                if (_status.Equals(value))
                    return;
                _status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Each read recomputes the summary from the current triggers, so it tracks trigger
        /// descriptions that changed without any collection event.
        /// </summary>
        public string TriggersSummary
        {
            get
            {
                UpdateTriggersSummary();
                return _triggersSummary;
            }
            private set
            {
                if (Equals(_triggersSummary, value))
                    return;
                _triggersSummary = value;
                OnPropertyChanged("TriggersSummary");
            }
        }

        public DateTime NextRunTime
        {
            get { return _nextRunTime; }
            private set
            {
                if (_nextRunTime.Equals(value))
                    return;
                _nextRunTime = value;
                OnPropertyChanged(NextRunTimePropertyString);
            }
        }

        public DateTime LastRunTime
        {
            get { return _lastRunTime; }
            private set
            {
                if (_lastRunTime.Equals(value))
                    return;
                _lastRunTime = value;
                OnPropertyChanged(LastRunTimePropertyString);
            }
        }

        public string LastRunResult
        {
            get { return _lastRunResult; }
            private set
            {
                if (Equals(_lastRunResult, value))
                    return;
                _lastRunResult = value;
                OnPropertyChanged(LastRunResultPropertyString);
            }
        }

        public bool OverrideDefaultSettings
        {
            get { return _overrideDefaultSettings; }
            set
            {
                if (_overrideDefaultSettings == value)
                    return;
                _overrideDefaultSettings = value;
                OnPropertyChanged(OverrideDefaultSettingsPropertyString);
            }
        }

        public WorkflowSettings Settings
        {
            get { return _settings; }
            set
            {
                if (Equals(_settings, value))
                    return;
                _settings = value;
                OnPropertyChanged(SettingsPropertyString);
            }
        }

        /// <summary>
        /// Set only when an action has used up all of its attempts, and cleared at the start of
        /// every run.
        /// </summary>
        internal WorkFlowAction LastFailedAction
        {
            get { return _lastFailedAction; }
            private set { _lastFailedAction = value; }
        }

        internal Exception LastException
        {
            get { return _lastException; }
            private set { _lastException = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only asynchronous triggers are subscribed to trigger_Triggered; synchronous ones are
        /// tested by polling instead. The summary is recomputed after every change.
        /// </summary>
        private void Triggers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var t in e.NewItems.OfType<AsyncWorkFlowTrigger>())
                {
                    t.Triggered += trigger_Triggered;
                    _oldTriggers.Add(t);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var t in e.OldItems.OfType<AsyncWorkFlowTrigger>())
                {
                    t.Triggered -= trigger_Triggered;
                    _oldTriggers.Remove(t);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Reset empties the collection without listing removed items, so every handler
                // recorded in _oldTriggers is removed here.
                lock (_oldTriggers)
                {
                    foreach (var t in _oldTriggers)
                    {
                        t.Triggered -= trigger_Triggered;
                    }

                    _oldTriggers.Clear();
                }
            }
            UpdateTriggersSummary();
        }

        private void UpdateTriggersSummary()
        {
            // Zero triggers also take the else branch and get the multiple-triggers text.
            if (Triggers.Count == 1)
            {
                TriggersSummary = Triggers.First().Description;
            }
            else
            {
                TriggersSummary = WorkflowsRes.MultipleTriggers;
            }
        }

        private void StartTimer()
        {
            if (_timer == null)
            {
                _timer = new Timer(_timerElapsed);
            }

            // Period Timeout.Infinite makes the timer fire once; _timerElapsed re-arms it, so each
            // wait is worked out again from the clock.
            _timer.Change(GetTimerInterval(), Timeout.Infinite);
        }

        /// <summary>
        /// Milliseconds until the start of the next minute plus 100. At 10:15:42.300 the next
        /// minute is 10:16:00, giving 17,700 + 100 = 17,800 ms, so the tick lands just after the
        /// minute changes.
        /// </summary>
        private int GetTimerInterval()
        {
            var time = DateTime.Now;
            return (int)(new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0, time.Kind).AddMinutes(1) - time).TotalMilliseconds + 100;
        }

        private void StopTimer()
        {
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Runs on a thread-pool thread. The finally block re-arms the timer even when a check
        /// throws, but only while the workflow is enabled.
        /// </summary>
        private void _timerElapsed(object o)
        {
            try
            {
                UpdateNextRunTime();
                CheckExecute();
            }
            finally
            {
                if (Enabled && _timer != null)
                {
                    _timer.Change(GetTimerInterval(), Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// Raised by an asynchronous trigger. Every synchronous trigger is tested so its result
        /// travels with the run; in Or mode their outcome does not block the run, and in And mode
        /// all of them must pass.
        /// </summary>
        private void trigger_Triggered(object sender, DeviceTriggerEventArgs e)
        {
            if(!Enabled)
                return;

            var results = Triggers.OfType<SyncWorkFlowTrigger>().Select(a => a.Test()).ToList();

            //if the trigger mode is or, then run as soon as one trigger succeeds, otherwise make sure all succeed before running
            if (TriggerMode == WorkFlowTriggerMode.Or || results.All(a => a.TriggerPassed))
            {
                //we've already done the synchronous ones, so we only need to do the async ones now
                results.Add(new TriggerExecutionResult(sender as WorkFlowTrigger, new[] { e.Device }));

                // The audit entry is written before the actions run, so it records the start
                // whatever the outcome.
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowAutomaticallyStartedFormat, Name));

                ExecuteActions(results);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Polls the synchronous triggers on each timer tick. And mode with any asynchronous
        /// trigger is left to trigger_Triggered, since a poll cannot see device events.
        /// </summary>
        public void CheckExecute()
        {
            if (!Enabled)
                return;
            //only work with syncronous triggers
            if (TriggerMode == WorkFlowTriggerMode.And && Triggers.OfType<AsyncWorkFlowTrigger>().Any())
                return;
            var shouldExecute = false;
            var results = Triggers.OfType<SyncWorkFlowTrigger>().Select(a => a.Test()).ToArray();
            // All over an empty set is true, so in And mode with no triggers the check passes on
            // every tick; Any over an empty set is false, so Or mode with no synchronous triggers
            // never runs here.
            if (TriggerMode == WorkFlowTriggerMode.And)
            {
                shouldExecute = results.All(a => a.TriggerPassed);
            }
            else
            {
                shouldExecute = results.Any(a => a.TriggerPassed);
            }

            if (shouldExecute)
            {
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowAutomaticallyStartedFormat, Name));

                // Only passing triggers are handed on, so actions see just the devices that met
                // their condition.
                ExecuteActions(results.Where(a => a.TriggerPassed).ToArray());
            }
        }

        /// <summary>
        /// Manual start: each trigger is treated as met and supplies all of its targets, without
        /// being tested. Enabled is checked later, inside ExecuteActions, after the audit entry is
        /// written.
        /// </summary>
        public void Run()
        {
            Secure.WriteToAuditTrail(String.Format(AuditTrailRes.WorkflowManuallyStartedFormat, Name));

            var results =
                Triggers.Select(
                    a => new TriggerExecutionResult(a, a.Target.GetTargets().ToArray())).ToArray();
         
            // Actions run on a worker task, and the UI culture is copied there first so localized
            // text produced during the run uses the application's culture.
            Task.Factory.StartNew(() =>
                                  {                                      
                                      Thread.CurrentThread.CurrentUICulture = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture;
                                      ExecuteActions(results);
                                  });
        }

        /// <summary>
        /// Runs the actions in list order against the combined trigger results. A workflow-level
        /// Settings object wins over the default preferences. Enabled is checked before each
        /// action, so disabling during a run stops it before the next action starts.
        /// </summary>
        private void ExecuteActions(IList<TriggerExecutionResult> triggers)
        {
            if (!Enabled)
                return;
            // clear out previous run
            LastFailedAction = null;
            LastException = null;
            var settings = Settings ?? Preferences.DefaultWorkflowSettings;
            var succeeded = true;

            // The run time and Running status are set before any action executes, so bound views
            // show the run while it is in progress.
            LastRunTime = DateTime.Now;
            UpdateNextRunTime();
            Status = WorkflowStatus.Running;

            // A deferred query: it is evaluated again on each busy check below, so changes to
            // device state are picked up while waiting.
            var devices = triggers.SelectMany(a => a.Devices).Distinct();
            var workflowResult = new WorkFlowExecutionResult(this, triggers);

            // One attempt plus the configured retries. With retries enabled and a count of 2 there
            // are three attempts and at most two one-second pauses.
            var totalAttempts = 1;
            if (settings.IsActionRetryEnabled)
                totalAttempts += settings.ActionRetryCount;

            var attemptCounter = 0;
            foreach (var action in Actions)
            {
                attemptCounter = 0;
                if (!Enabled)
                    break;
                bool actionSucceeded;
                do
                {
                    actionSucceeded = true;
                    try
                    {
                        if (action is DeviceWorkFlowAction)
                        {
                            // Before a device action, polls every 100 ms until no device owned by
                            // this process, connected over its COM link, reports busy.
                            while (devices.OfType<MiWiDevice>().Any(a => a.IsMine() && a.COMConnected && a.IsBusy))
                            {
                                Thread.Sleep(100);
                            }
                        }
                        action.Execute(workflowResult);
                    }
                    catch (Exception ex)
                    {
                        // Critical exceptions propagate out of the run at once, leaving Status as
                        // Running and skipping the failure handling below.
                        if (ex.IsCriticalException())
                            throw;
                        actionSucceeded = false;
                        if (++attemptCounter >= totalAttempts)
                        {
                            LastFailedAction = action;
                            LastException = ex;
                            succeeded = false;
                        }
                        else
                        {
                            //wait a second between retries
                            Thread.Sleep(1000);
                        }
                    }
                } while (!actionSucceeded && attemptCounter < totalAttempts);
                // One action that fails all of its attempts ends the run; later actions are not
                // tried.
                if (!actionSucceeded)
                    break;
            }

            // When the workflow was disabled mid-run, the Disabled status set by the Enabled
            // setter is left in place.
            if (Enabled)
            {
                Status = WorkflowStatus.Ready;
            }

            if (succeeded)
            {
                LastRunResult = Resources.Success;
                return;
            }

            // An AggregateException is flattened so each inner failure is reported. Duplicate
            // messages are dropped and the rest joined by the culture's list separator and a
            // space, for example "Timeout; Port closed".
            var aggregate = LastException as AggregateException;
            var inners = aggregate != null ? aggregate.Flatten().InnerExceptions.ToArray() : new[] { LastException };
            var innerMessages = inners.Select(a => a.GetInnerMessage()).Distinct();
            var allExceptionsString = string.Join(WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator + " ", innerMessages);

            LastRunResult = string.Format(WorkflowsRes.ActionFailedFormat, LastFailedAction.Name, allExceptionsString);

            // One notification action is always added, plus one email action per configured
            // recipient.
            var emailRecipientsList = new List<WorkflowFailureAction> { new NotificationWorkflowFailureAction() };
            foreach (var contact in settings.EmailRecipients.ToArray())
            {
                var emailAction = new EmailWorkflowFailureAction { Contact = contact };
                emailRecipientsList.Add(emailAction);
            }
            foreach (var action in emailRecipientsList)
            {
                var a = action;
                // Each failure action starts on its own task and is not awaited, so a slow email
                // does not hold up the caller.
                Task.Factory.StartNew(() => a.Execute(workflowResult));
            }
        }

        /// <summary>
        /// Only the first time-based trigger is used; with none, NextRunTime becomes the default
        /// DateTime value.
        /// </summary>
        public void UpdateNextRunTime()
        {
            var firstTimeTrigger = Triggers.OfType<TimeWorkFlowTrigger>().FirstOrDefault();
            NextRunTime = firstTimeTrigger != null ? firstTimeTrigger.GetNextTriggerTime() : new DateTime();
        }

        /// <summary>
        /// checks to see whether this workflow would interfere with the one passed in
        /// </summary>
        /// <param name="workflow"></param>
        /// <returns></returns>
        public bool ContainsConflictingDevices(WorkFlow workflow)
        {
            // True when any target of the other workflow's triggers is similar to any target of
            // this workflow's triggers.
            var targets = Triggers.Select(a => a.Target);
            return workflow.Triggers.Select(a => a.Target).Any(deviceTarget => targets.Any(a => a.IsSimilar(deviceTarget)));
        }

        /// <summary>
        /// The copy is not enabled, since Enabled is not copied, so it starts with no timer and its
        /// status and run history are at their defaults. Triggers are added through the collection,
        /// so asynchronous ones are subscribed in the copy.
        /// </summary>
        public WorkFlow Clone()
        {
            var wf = new WorkFlow();
            wf.AllowManualStart = AllowManualStart;
            wf.Name = Name;
            wf.OverrideDefaultSettings = OverrideDefaultSettings;
            // Settings are deep-copied so edits to the clone's settings do not reach the original.
            wf.Settings = MTCommon.Extensions.ObjectExtensions.DeepCopy(Settings);
            foreach (var action in Actions)
            {
                wf.Actions.Add(action.Clone());
            }
            wf.TriggerMode = TriggerMode;
            foreach (var trigger in Triggers)
            {
                wf.Triggers.Add(trigger.Clone());
            }
            return wf;
        }

        #endregion

        /// <summary>
        /// Applies the staged values after the whole graph is restored. Triggers are added through
        /// the collection so asynchronous ones get subscribed, and the staging lists are cleared
        /// afterwards.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            foreach (var t in _deserializedTriggers)
            {
                t.IsEnabled = true;
                Triggers.Add(t);
            }
            _deserializedTriggers.Clear();
            foreach (var t in _deserializedActions)
            {
                Actions.Add(t);
            }
            _deserializedActions.Clear();
            // Status is set directly because the Enabled setter returns early when the value is
            // unchanged; a disabled workflow would otherwise keep its default status.
            Status = _deserializedEnabled ? WorkflowStatus.Ready : WorkflowStatus.Disabled;
            Enabled = _deserializedEnabled;
            // The mode is set to Or here whatever value was stored, replacing the one read in the
            // constructor.
            TriggerMode = WorkFlowTriggerMode.Or;
            UpdateNextRunTime();
        }

        #region ISerializable Members

        /// <summary>
        /// Writes the configuration only; status, run times, the last result and failure details
        /// are not stored and start again at their defaults when the workflow is restored.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(NamePropertyString, Name);
            info.AddValue(EnabledPropertyString, Enabled);
            info.AddValue(TriggerModePropertyString, TriggerMode);
            info.AddValue(AllowManualStartPropertyString, AllowManualStart);
            info.AddValue(TriggersPropertyString, Triggers);
            info.AddValue(ActionsPropertyString, Actions);
            info.AddValue(SettingsPropertyString, Settings);
            info.AddValue(OverrideDefaultSettingsPropertyString, OverrideDefaultSettings);
        }

        #endregion
    }
}
