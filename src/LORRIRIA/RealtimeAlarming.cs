using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using VelleNix;
using LORRIRIA.Alarming;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Realtime;
using LORRIRIA.Reports;
using LORRIRIA.Security;

namespace LORRIRIA
{
    /// <summary>
    /// Checks the datasets read in real time against the alarm rules, keeps the alarm log and runs the rules' actions.
    /// </summary>
    public static class RealtimeAlarming
    {
        private static readonly object checking = new object();
        private static readonly List<Device> noReadingsIgnored = new List<Device>();
        private static readonly object logLock = new object();
        private static readonly Dictionary<string, DateTime> lastTriggers = new Dictionary<string, DateTime>(); // by rule name and place among rules of that name: saving the rules replaces them
        private static Timer timer;
        private static string logPath;

        /// <summary>
        /// Gets the datasets being read in real time.
        /// </summary>
        public static ObservableCollection<RealtimeDataset> RealtimeDatasets { get; } = new ObservableCollection<RealtimeDataset>();

        /// <summary>
        /// Gets the repository folders that datasets started in real time by a workflow are saved to.
        /// </summary>
        public static ObservableCollection<RealTimeDeviceSaveFolderPair> InitialSaveLocations { get; } = new ObservableCollection<RealTimeDeviceSaveFolderPair>();

        /// <summary>
        /// Gets the alarms raised and not yet dismissed.
        /// </summary>
        public static ObservableCollection<AlarmTriggeredViewModel> TriggeredAlarms { get; } = new ObservableCollection<AlarmTriggeredViewModel>();

        /// <summary>
        /// Restores the alarm log and starts checking the alarm rules every second.
        /// </summary>
        public static void Start()
        {
            logPath = Settings.Default.AlarmLogDir;
            foreach (var entry in Preferences.AlarmLogCacheEntries ?? new List<AlarmLogDialogEntry>())
            {
                TriggeredAlarms.Add(new AlarmTriggeredViewModel(entry));
            }
            if (timer == null)
            {
                timer = new Timer(OnTimer, null, 1000, 1000);
            }
        }

        /// <summary>
        /// Marks the new readings of a dataset that meet its device's own alarm limits.
        /// </summary>
        public static void UpdateReadingAlarms(Dataset dataset, IList<Device.ReadingValue> readings)
        {
            foreach (var condition in dataset.Device.GetEnabledAlarmConditions())
            {
                var type = condition.Threshold == AlarmRuleThreshold.Above ? Device.ReadingAlarmThresholdType.High : Device.ReadingAlarmThresholdType.Low;
                foreach (var reading in readings)
                {
                    var value = DatasetConversionHelper.ConvertSingleReading(reading, dataset.Device, condition.ConditionIndex, condition.Unit);
                    if (value.HasReachedAlarmThreshold(condition))
                    {
                        reading.ChannelValues[condition.ConditionIndex].MetAlarmThresholds.Add(new Device.ReadingAlarmThreshold(type, condition.Reading));
                    }
                }
            }
        }

        /// <summary>
        /// Checks the enabled rules against the real-time datasets at a time and returns the alarms they raise.
        /// A rule raises an alarm when its conditions are met, again only after its custom repeat interval.
        /// </summary>
        internal static IList<AlarmTriggeredViewModel> CheckAlarms(IEnumerable<AlarmRule> rules, DateTime now)
        {
            var raised = new List<AlarmTriggeredViewModel>();
            RealtimeDataset[] datasets;
            lock (RealtimeDatasets)
            {
                datasets = RealtimeDatasets.Where(d => d.HasStarted).ToArray();
            }

            var all = rules.ToArray();
            var keys = all.Select((r, i) => r.Name + "#" + all.Take(i).Count(o => o.Name == r.Name)).ToArray();
            foreach (var gone in lastTriggers.Keys.Except(keys).ToList())
                lastTriggers.Remove(gone);
            bool held = false; // a met rule that ignores further rules holds back the met rules after it
            for (int i = 0; i < all.Length; i++)
            {
                var rule = all[i];
                if (!rule.Enabled)
                {
                    lastTriggers.Remove(keys[i]);
                    continue;
                }
                var conditions = rule.AlarmConditions.Select(c => Evaluate(c, datasets, now)).ToList();
                if (conditions.Count == 0 || !(rule.AllConditions ? conditions.All(c => c.IsMet) : conditions.Any(c => c.IsMet)))
                {
                    lastTriggers.Remove(keys[i]);
                    continue;
                }

                if (held)
                {
                    continue;
                }
                held = rule.Actions.Any(a => a.Action == AlarmRuleAction.IgnoreFurtherRules);

                DateTime lastTrigger;
                if (lastTriggers.TryGetValue(keys[i], out lastTrigger) && (rule.ActionFrequency != AlarmActionFrequency.Custom || (now.ToUniversalTime() - lastTrigger.ToUniversalTime()).TotalSeconds < RepeatSeconds(rule)))
                {
                    continue;
                }

                lastTriggers[keys[i]] = now;
                raised.Add(new AlarmTriggeredViewModel(new AlarmLogDialogEntry(rule, now, conditions)));
            }

            return raised;
        }

        private static AlarmConditionViewModel Evaluate(AlarmCondition condition, IEnumerable<RealtimeDataset> datasets, DateTime now)
        {
            var results = new List<MetAlarmCondition>();
            if (condition.ConditionDevice != null)
            {
                foreach (var dataset in datasets.Select(d => d.Dataset).Where(d => condition.ConditionDevice.Equals(d.Device)))
                {
                    var met = condition.IsNoReadingsCheck ? CheckNoReadings(condition, dataset, now) : CheckThreshold(condition, dataset);
                    if (met != null)
                    {
                        results.Add(met);
                    }
                }
            }
            return new AlarmConditionViewModel(condition, results.Count > 0, results);
        }

        /// <summary>
        /// Met when the last readings are past the threshold for the condition's amount of readings or time,
        /// or, for a change, when the last reading differs by the threshold from one within that amount.
        /// </summary>
        private static MetAlarmCondition CheckThreshold(AlarmCondition condition, Dataset dataset)
        {
            int channel = condition.ConditionIndex;
            int last = dataset.Readings.Count - 1;
            if (last < 0 || channel >= dataset.Device.Channels.Count)
            {
                return null;
            }

            Func<int, double> value = i => DatasetConversionHelper.ConvertSingleReading(i, dataset, channel, condition.Unit);
            bool byReadings = condition.Interval == AlarmRuleThresholdInterval.Readings;
            Func<int, double> back = i => byReadings ? last - i : (dataset.Readings[last].TimeStamp.ToUniversalTime() - dataset.Readings[i].TimeStamp.ToUniversalTime()).TotalSeconds;
            double amount = byReadings ? condition.Amount : condition.GetTimeThresholdInSeconds();

            int first = last;
            if (condition.Threshold == AlarmRuleThreshold.ChangesBy)
            {
                first = -1;
                for (int i = last - 1; i >= 0 && back(i) <= amount; i--)
                {
                    if (Math.Abs(value(last) - value(i)) >= condition.Reading)
                    {
                        first = i;
                    }
                }
                if (first < 0)
                {
                    return null;
                }
            }
            else
            {
                if (!value(last).HasReachedAlarmThreshold(condition))
                {
                    return null;
                }
                while (first > 0 && value(first - 1).HasReachedAlarmThreshold(condition))
                {
                    first--;
                }
                if (back(first) < (byReadings ? amount - 1 : amount))
                {
                    return null;
                }
            }

            return new ThresholdMetAlarmCondition(dataset, last, channel, condition.Unit, first);
        }

        /// <summary>
        /// Met when no reading came for the condition's amount of time (or of reading intervals).
        /// </summary>
        private static MetAlarmCondition CheckNoReadings(AlarmCondition condition, Dataset dataset, DateTime now)
        {
            lock (noReadingsIgnored)
            {
                if (noReadingsIgnored.Contains(dataset.Device))
                {
                    return null;
                }
            }

            int last = dataset.Readings.Count - 1;
            var since = last >= 0 ? dataset.Readings[last].TimeStamp : dataset.DownloadTime; // a real-time dataset is made as real time starts
            double seconds = condition.Interval == AlarmRuleThresholdInterval.Readings
                ? condition.Amount * dataset.ReadingRate.Seconds
                : condition.GetTimeThresholdInSeconds();

            return (now.ToUniversalTime() - since.ToUniversalTime()).TotalSeconds >= seconds ? new NoReadingsMetAlarmCondition(dataset, last) : null;
        }

        private static double RepeatSeconds(AlarmRule rule)
        {
            switch (rule.CustomAlarmActionInterval)
            {
                case AlarmRuleThresholdInterval.Hours:
                    return rule.CustomAlarmActionTime * 3600;
                case AlarmRuleThresholdInterval.Minutes:
                    return rule.CustomAlarmActionTime * 60;
                default:
                    return rule.CustomAlarmActionTime;
            }
        }

        private static void OnTimer(object state)
        {
            if (!Monitor.TryEnter(checking))
            {
                return;
            }
            try
            {
                var raised = CheckAlarms(Preferences.AlarmRules, DateTime.Now);
                if (raised.Count > 0)
                {
                    RunOnUI(() =>
                    {
                        foreach (var alarm in raised)
                        {
                            try
                            {
                                Raise(alarm);
                            }
                            catch (Exception ex) when (!ex.IsCriticalException()) // an alarm that fails to be raised is logged like a failed check
                            {
                                WriteLogEntry(ex.Message, true);
                            }
                        }
                        SaveAlarmLog();
                        System.Windows.Input.CommandManager.InvalidateRequerySuggested(); // the alarm log's buttons read its list
                    });
                }
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                {
                    throw;
                }
                WriteLogEntry(ex.Message, true);
            }
            finally
            {
                Monitor.Exit(checking);
            }
        }

        /// <summary>
        /// Logs an alarm, puts it in the alarm log and runs its rule's actions.
        /// </summary>
        private static void Raise(AlarmTriggeredViewModel alarm)
        {
            var title = string.Format(AuditTrailRes.AlarmRuleTriggeredFormat, alarm.Rule.Name);
            var body = new StringBuilder();
            foreach (var condition in alarm.Conditions.Where(c => c.IsMet))
            {
                var pair = new AlarmConditionParametersPair(condition.Condition);
                foreach (var result in condition.Results)
                {
                    pair.DeviceResults.Add(result);
                }
                body.Append(pair);
            }

            Secure.WriteToAuditTrail(title);
            WriteLogEntry(title, true);
            WriteLogEntry(body.ToString().TrimEnd(), false);
            TriggeredAlarms.Insert(0, alarm);

            foreach (var action in alarm.Rule.Actions)
            {
                switch (action.Action)
                {
                    case AlarmRuleAction.Popup:
                        ShowLog(false);
                        break;
                    case AlarmRuleAction.EmailText:
                        if (action.Contact != null)
                        {
                            EmailHelper.SendAsync(action.Contact.Email, title, body.ToString())
                                .ContinueWith(t => WriteLogEntry(t.Exception.GetBaseException().Message, true), System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
                        }
                        break;
                    case AlarmRuleAction.Execute:
                        if (!string.IsNullOrWhiteSpace(action.ExecutablePath))
                        {
                            try
                            {
                                Process.Start(action.ExecutablePath);
                            }
                            catch (Exception ex) when (!ex.IsCriticalException()) // a missing program: the rule's other actions still run
                            {
                                WriteLogEntry(title + ": " + ex.Message, true);
                            }
                        }
                        break;
                }
            }
        }

        private static void RunOnUI(Action action)
        {
            var factory = UITaskFactoryHelper.UIFactory;
            if (factory != null)
            {
                factory.StartNew(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Shows the real-time alarm log; an alarm brings it up only when it is hidden or minimised.
        /// </summary>
        public static void ShowLog(bool bringUp = true)
        {
            RealtimeAlarmLogWindow.ShowLog(TriggeredAlarms, bringUp);
        }

        /// <summary>
        /// Keeps the alarms in the log for the next session.
        /// </summary>
        public static void SaveAlarmLog()
        {
            Preferences.AlarmLogCacheEntries = TriggeredAlarms.Select(a => a.Entry).ToList();
        }

        /// <summary>
        /// Sets the folder the alarm log files are written to.
        /// </summary>
        public static void UpdateLogPath(string path)
        {
            logPath = path;
        }

        /// <summary>
        /// Appends a line to the day's alarm log file, after the time when stamped.
        /// </summary>
        public static void WriteLogEntry(string entry, bool stamp)
        {
            if (string.IsNullOrWhiteSpace(logPath))
            {
                return;
            }
            lock (logLock)
            {
                try
                {
                    Directory.CreateDirectory(logPath);
                    var file = Path.Combine(logPath, DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ".log");
                    File.AppendAllText(file, (stamp ? DateTime.Now.ToString(CultureInfo.CurrentCulture) + " " : string.Empty) + entry + Environment.NewLine);
                }
                catch (Exception ex) when (!ex.IsCriticalException()) // a folder that cannot be written: reported as the notification log's failure is, and the alarm still raised
                {
                    RunOnUI(() => (System.Windows.Application.Current as App)?.PrimaryWindow?.AppendLogError(new MTError(ExceptionsRes.UnableToSaveAlarmLogColon + Environment.NewLine + ex.GetInnerMessage(), ex)));
                }
            }
        }

        /// <summary>
        /// Stops raising no-readings alarms for a device until it sends readings again.
        /// </summary>
        public static void AddNoReadingsIgnoreDevice(Device device)
        {
            lock (noReadingsIgnored)
            {
                if (!noReadingsIgnored.Contains(device))
                {
                    noReadingsIgnored.Add(device);
                }
            }
        }

        public static void RemoveNoReadingsIgnoreDevice(Device device)
        {
            lock (noReadingsIgnored)
            {
                noReadingsIgnored.Remove(device);
            }
        }
    }
}
