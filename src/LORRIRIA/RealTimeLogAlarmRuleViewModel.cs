using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VelleNix;
using MTControls.Helpers;

namespace LORRIRIA
{
    /// <summary>
    /// View model for owning a log of alarms, where commands make use of a view service to support WPF.
    /// </summary>
    public class RealTimeLogAlarmRuleViewModel : LORRIRIA.Helper_Classes.ViewModelViewServiceBase
    {               
        /// <summary>
        /// Dismisses the log command.
        /// </summary>
        private readonly RelayCommand _ClearLogCommand;
        /// <summary>
        /// Dismisses the selecteds command.
        /// </summary>
        private readonly RelayCommand _ClearCurrentCommand;
        /// <summary>
        /// The triggered alarms
        /// </summary>
        private ObservableCollection<AlarmTriggeredViewModel> _TriggeredAlarms = new ObservableCollection<AlarmTriggeredViewModel>();
        /// <summary>
        /// The selected triggers that were dismissed
        /// </summary>
        private readonly ObservableCollection<AlarmTriggeredViewModel> _selectedTriggers = new ObservableCollection<AlarmTriggeredViewModel>();

        /// <summary>
        /// The acknowledge command
        /// </summary>
        private readonly RelayCommand _acknowledgeCommand;

        /// <summary>
        /// The acknowledge all command
        /// </summary>
        private readonly RelayCommand _acknowledgeAllCommand;



        /// <summary>
        /// Initializes a new instance of the <see cref="RealTimeLogAlarmRuleViewModel" /> class.
        /// </summary>
        /// <param name="service">The view service.</param>
        public RealTimeLogAlarmRuleViewModel(LORRIRIA.Helper_Classes.ViewService service)
            : base(service)
        {                                                                      
            _ClearLogCommand = new RelayCommand(nullObj =>
            {
                CheckRemoveListIgnoreOnDismiss(_TriggeredAlarms);
            }, 
                nullObj => CanDismissAlarms(_TriggeredAlarms));

            _ClearCurrentCommand = new RelayCommand(nullObj =>
            {
                CheckRemoveListIgnoreOnDismiss(_selectedTriggers);
            }, 
                nullObj => CanDismissAlarms(_selectedTriggers));

            _acknowledgeAllCommand = new RelayCommand(_ => AcknowledgeAlarms(_TriggeredAlarms),
                _ => CanAcknowledgeAlarms(_TriggeredAlarms));

            _acknowledgeCommand = new RelayCommand(_ => AcknowledgeAlarms(_selectedTriggers),
                _ => CanAcknowledgeAlarms(_selectedTriggers));


        
        }

        #region public properties

        /// <summary>
        /// Gets the triggered alarms.
        /// </summary>
        public ObservableCollection<AlarmTriggeredViewModel> TriggeredAlarms
        {
            get { return _TriggeredAlarms; }
            set
            {
                if (value == _TriggeredAlarms)
                    return;

                _TriggeredAlarms = value; OnPropertyChanged("TriggeredAlarms");
            }
        }

        /// <summary>
        /// Gets the selected triggers.
        /// </summary>
        /// <value>
        /// The selected triggers.
        /// </value>
        public ObservableCollection<AlarmTriggeredViewModel> SelectedTriggers
        {
            get { return _selectedTriggers; }
        }

        /// <summary>
        /// Gets the dismiss log command.
        /// </summary>
        public RelayCommand ClearLogCommand
        {
            get { return _ClearLogCommand; }
        }

        /// <summary>
        /// Gets the dismiss selecteds command.
        /// </summary>
        public RelayCommand ClearCurrentCommand
        {
            get { return _ClearCurrentCommand; }
        }

        /// <summary>
        /// Gets the acknowledge command.
        /// </summary>
        public RelayCommand AcknowledgeCommand
        {
            get { return _acknowledgeCommand; }
        }

        /// <summary>
        /// Gets the acknowledge all command.
        /// </summary>
        public RelayCommand AcknowledgeAllCommand
        {
            get { return _acknowledgeAllCommand; }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Gets a value indicating whether [are dismiss commands visible].
        /// </summary>
        public bool AreDismissCommandsVisible
        {
            get { return Security.Secure.CurrentUserHasPermission(Security.UserPermissions.DismissAlarms); }
        }

        /// <summary>
        /// Gets if the acknowledge commands are visible
        /// </summary>
        /// <value>
        ///   <c>true</c> if [are acknowledge commands visible]; otherwise, <c>false</c>.
        /// </value>
        public bool AreAcknowledgeCommandsVisible
        {
            get { return Security.Secure.CurrentUserHasPermission(Security.UserPermissions.AcknowledgeAlarms); }
        }
        #endregion

        #region private methods

        private bool CanDismissAlarms(IList<AlarmTriggeredViewModel> triggers)
        {
            OnPropertyChanged("CanDismiss");

            if (triggers.Count > 0 && Security.Secure.CurrentUserHasPermission(Security.UserPermissions.DismissAlarms))
            {
                return !Security.Secure.IsTrialExpired;
            }

            return false;
        }

        private bool CanAcknowledgeAlarms(IList<AlarmTriggeredViewModel> triggers)
        {
            OnPropertyChanged("CanAcknowledge");

            return triggers.Count > 0 &&
                   triggers.Any(a => a.GetType() == typeof (AlarmTriggeredViewModel) && a.Conditions.SelectMany(m => m.Results).Any(r => r.LastReadingIndex > -1)) && 
                   // can be acknowledged, which is not the case for device errors, or no readings
                   Security.Secure.CurrentUserHasPermission(Security.UserPermissions.AcknowledgeAlarms) && 
                   !Security.Secure.IsTrialExpired;
        }

        #region AlarmAcknowledgeCode
        private void AcknowledgeAlarms(IList<AlarmTriggeredViewModel> alarms)
        {
            var toAcknowledge = alarms.ToArray(); // alarms raised while the form is open were not seen
            var win = new AlarmAcknowledgementWindow();
            var winVM = new LORRIRIA.AlarmAcknowledgementVM(new LORRIRIA.Helper_Classes.ViewService(win));
            win.DataContext = winVM;
            if (win.ShowDialog().GetValueOrDefault(false))
            {
                foreach (var a in toAcknowledge.Where(a => a.Conditions.SelectMany(m => m.Results).Any(r => r.LastReadingIndex > -1)) // ignore alarms without readings
                                        .ToArray())
                {
                    var log = string.Format(Properties.AuditTrailRes.AlarmRuleAcknowledgedFormat, a.Rule.Name, a.TriggerTime, winVM.Action, winVM.Comments);
                    var fullLog = Security.Secure.IsEnabled
                                      ? string.Format(Properties.AlarmRuleRes.AlarmRuleAcknowledgedByUserFormat,
                                                      a.Rule.Name, a.TriggerTime, Security.Secure.CurrentUser.Username, winVM.Action, winVM.Comments)
                                      : log;

                    foreach (var cond in a.Conditions)
                    {
                        cond.AnnotateDataset(fullLog);
                    }

                    CheckRemoveIgnoreOnDismiss(a);

                    Security.Secure.WriteToAuditTrail(log);
                    RealtimeAlarming.WriteLogEntry(log, true);
                }

                RealtimeAlarming.SaveAlarmLog();
            }

        }
        #endregion

        private void CheckRemoveListIgnoreOnDismiss(IList<AlarmTriggeredViewModel> alarms)
        {
            for (var i = alarms.Count - 1; i >= 0; i--)
            {
                if (i < alarms.Count)
                {
                    var a = alarms[i];
                    CheckRemoveIgnoreOnDismiss(a);
                    var log = string.Format(Properties.AuditTrailRes.AlarmRuleDismissedFormat, a.Rule.Name, a.TriggerTime);                                        
                    Security.Secure.WriteToAuditTrail(log);
                    RealtimeAlarming.WriteLogEntry(log, true);
                }
            }

            RealtimeAlarming.SaveAlarmLog();
        }

        private void CheckRemoveIgnoreOnDismiss(AlarmTriggeredViewModel alarm)
        {
            // CheckRemoveIgnoreOnDismiss dataloggers set to ignore if has no readings
            if (Properties.Settings.Default.IgnoreNoReadingsAlarms)
            {
                foreach (var m in alarm.Conditions.Where(a => !a.IsMet && a.Condition.IsNoReadingsCheck))
                {
                    foreach(var dev in m.Results.Select(a => a.Dataset.Device))
                        RealtimeAlarming.AddNoReadingsIgnoreDevice(dev); 
                }
            }

            TriggeredAlarms.Remove(alarm);
        }
        #endregion
       
    }
}
