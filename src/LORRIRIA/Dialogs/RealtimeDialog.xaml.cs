/*
 * Lets the user set up a real-time run (reading rate, delayed start, automatic stop) or, in the
 * other mode, only manage alarm rules. The rule list is a deep copy of Preferences.AlarmRules held
 * in Rules and bound to lstRules, so rule dialogs edit the copy. Confirmed adds, edits, deletes,
 * duplicates, clears and checkbox toggles write a new deep copy back to Preferences. A cancelled
 * rule dialog reloads Rules from Preferences, which drops any edits it made in place. The Start
 * button checks device connections and dates before closing with a true result, and closing always
 * writes Rules back, which is the only place a reordering is saved.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VelleNix;
using MTCommon.Extensions;
using LORRIRIA.Alarming;
using LORRIRIA.Security;

namespace LORRIRIA
{
    public partial class RealtimeDialog
    {
        /// <summary>
        /// Devices supplied by the caller; they bound the rate list, feed the disconnection check
        /// and are handed to every AlarmRuleDialog.
        /// </summary>
        private ObservableCollection<Device> currentDevices;
        /// <summary>
        /// Working copy of the rules; it is replaced wholesale on cancel, so ItemsSource is
        /// reassigned with it each time.
        /// </summary>
        private ObservableCollection<AlarmRule> Rules;

        public RealtimeDialog(DialogType type, ObservableCollection<Device> devices)
        {
            InitializeComponent();
            currentDevices = devices;
            lstRules.ItemsSource = Rules = Preferences.AlarmRules.DeepCopy();

            if (type == DialogType.RealtimeStart)
            {
                Title = LORRIRIA.Properties.Resources.RealTimeSetup;
                tabParams.Visibility = Visibility.Visible;
                MinWidth = 575;

                btnClose.Visibility = Visibility.Collapsed;
                dtStartDate.Value = DateTime.Now.AddMinutes(2);
                dtStopDate.Value = DateTime.Today.AddDays(1);

                var rateList = new List<Device.ReadingRateInfo>();

                // Start mode needs at least one device, and only the first device decides whether
                // the wireless rate list is used.
                if (currentDevices[0].Features.IsWireless)
                {
                    rateList.AddRange(currentDevices[0].SupportedReadingRates);
                }
                else
                {
                    // A fixed rate is offered only if it lies inside every device's MinInterval to
                    // MaxInterval range; with minimums of 5 and 10 and maximums of 3600 and 86400,
                    // the list runs from 10 to 3600.
                    var rates = new[] { 1, 2, 5, 10, 15, 30, 60, 120, 180, 240, 300, 600, 900, 1800, 3600, 7200, 14400, 21600, 28800, 43200, 86400 };
                    for (int i = 0; i < rates.Length; i++)
                    {
                        int rate = rates[i];
                        if (!devices.Any(a => rate < a.Features.RealTime.MinInterval) && !devices.Any(a => rate > a.Features.RealTime.MaxInterval))
                        {
                            rateList.Add(new Device.ReadingRateInfo(rate));
                        }

                    }
                }

                comboReadingRate.ItemsSource = rateList;

                // Devices without a reading rate are skipped when picking the default.
                var deviceRates = devices.Select(a => a.ReadingRate).Where(a => a != null);

                // The default is the first rate in list order that any device already uses; with
                // devices at 60 and 30 seconds on the ascending fixed list, 30 is chosen.
                var def = rateList.FirstOrDefault(a => deviceRates.Any(r => a.Seconds == r.Seconds) == true);
                if (def == null)
                {
                    comboReadingRate.SelectedIndex = 0;
                }
                else
                {
                    comboReadingRate.SelectedItem = def;
                }
            }
            else
            {
                // Alarm-only mode hides the parameters tab and the start/cancel buttons and shows
                // the rules tab without tab chrome.
                tabs.SelectedItem = tabAlarmRules;
                tabParams.Visibility = tabAlarmRules.Visibility = btnStart.Visibility = btnCancel.Visibility = Visibility.Collapsed;
                tabs.Background = tabs.BorderBrush = Brushes.Transparent;
            }

            dtStartDate.Format = dtStopDate.Format = Helpers.GetShortDateFormat() + " " + Helpers.GetShortTimeFormat(); // the run takes whole minutes
        }

        public Device.ReadingRateInfo SelectedInterval
        {
            // Null when nothing is selected, since the cast of a null item gives null.
            get { return (Device.ReadingRateInfo)comboReadingRate.SelectedItem; }
        }

        public DateTime StartDate
        {
            // Returns MinValueUTC when no delayed start is chosen or no value is set, which the
            // Start checks treat as "no start time".
            get
            {
                if (rbStartDelay.IsChecked == true && dtStartDate.Value.HasValue)
                {
                    var date = dtStartDate.Value.Value;

                    //start date/time must be local
                    return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0, DateTimeKind.Local);
                }

                return DateTimeExtensions.MinValueUTC;
            }
        }

        public DateTime EndDate
        {
            // Same sentinel as StartDate: MinValueUTC unless automatic stop is chosen and a value
            // is present.
            get
            {
                if (rbStopAuto.IsChecked == true)
                {
                    if (dtStopDate.Value.HasValue)
                    {
                        var date = dtStopDate.Value.Value;

                        // Submit seconds=0 in the request.  Don't use "now"'s seconds
                        return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0, DateTimeKind.Local);
                    }
                }

                return DateTimeExtensions.MinValueUTC;
            }
        }

        private void dateBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Only Actipro DateTimeEditBox senders are handled; anything else is ignored.
            ActiproSoftware.Windows.Controls.Editors.DateTimeEditBox dateBox = sender as ActiproSoftware.Windows.Controls.Editors.DateTimeEditBox;
            if (dateBox == null) return;

            // An empty value or one less than two minutes ahead is replaced; at 10:00 a typed
            // 10:01 becomes 10:02 plus the current seconds, which StartDate and EndDate later
            // trim.
            if (!dateBox.Value.HasValue || (dateBox.Value.Value - DateTime.Now).TotalMinutes < 2)
            {
                dateBox.Value = DateTime.Now.AddMinutes(2);
            }
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            // MiWi devices never count as disconnected; other devices count when COMConnected is
            // false.
            int disconnectedDeviceCount = currentDevices.Count(a => a is MiWiDevice == false && a.COMConnected == false);

            if (disconnectedDeviceCount > 0)
            {
                // With every device disconnected the start is refused; with only some, the user
                // may choose to go on.
                if (disconnectedDeviceCount == currentDevices.Count)
                {
                    MessageBox.Show(LORRIRIA.Properties.Resources.AllDevicesDisconnected, LORRIRIA.Properties.Resources.DisconnectedDevices);
                    return;
                }
                else
                {
                    if (MessageBox.Show(LORRIRIA.Properties.Resources.OneOrMoreDevicesDisconnectedStartAnywayConfirm,
                        LORRIRIA.Properties.Resources.DisconnectedDevices, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
            }

            // StartDate and EndDate are recomputed from the controls on each read, so the checks
            // compare against the current clock.
            if (StartDate != DateTimeExtensions.MinValueUTC && StartDate <= DateTime.Now)
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.StartDateIsTooEarly);
                return;
            }

            if (EndDate != DateTimeExtensions.MinValueUTC && EndDate <= DateTime.Now)
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.StopDateTooEarly);
                return;
            }

            if (StartDate != DateTimeExtensions.MinValueUTC && EndDate != DateTime.MinValue)
            {
                // A stop equal to the start, to the minute, is rejected as well as an earlier one.
                if (EndDate <= StartDate)
                {
                    MessageBox.Show(LORRIRIA.Properties.Resources.StopDateMustBeAfterStartDate);
                    return;
                }
            }

            // Setting DialogResult closes the modal window with a true result; any earlier return
            // leaves it open.
            DialogResult = true;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Runs however the window closes, so rule order changed by the move buttons is kept
            // even on cancel.
            Preferences.AlarmRules = Rules.DeepCopy();
        }

        private void NewAlarmRule_Click(object sender, RoutedEventArgs e)
        {
            // Saved so the selection can be restored after the list is refreshed or reloaded.
            var selectedIndex = lstRules.SelectedIndex;

            var alarmRule = new AlarmRule();
            // The dialog fills in the new rule object; it only joins Rules if the dialog returns
            // true.
            var dialog = new AlarmRuleDialog(currentDevices, alarmRule, false) { Owner = this };
            dialog.ShowDialog();

            bool created = dialog.DialogResult == true;
            if (created)
            {
                Rules.Add(alarmRule);
                Preferences.AlarmRules = Rules.DeepCopy();
            }
            else
            {
                // Reloading from Preferences discards anything the cancelled dialog changed.
                lstRules.ItemsSource = Rules = Preferences.AlarmRules.DeepCopy();
            }
            // With two or more rules there is something to move down.
            if (lstRules.Items.Count > 1)
                btnMoveDown.IsEnabled = true;
            lstRules.Items.Refresh();
            lstRules.SelectedIndex = selectedIndex;

            if (created)
                Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.AlarmRuleCreatedFormat, alarmRule.Name));
        }

        private void EditAlarmRule_Click(object sender, RoutedEventArgs e)
        {
            var selectedIndex = lstRules.SelectedIndex;
            if (selectedIndex < 0)
            {
                return;
            }

            // The existing rule is passed, so the dialog edits the working copy in place.
            var rule = Rules[selectedIndex];
            var dialog = new AlarmRuleDialog(currentDevices, rule, true) { Owner = this };
            dialog.ShowDialog();

            if (dialog.DialogResult == true)
            {
                Preferences.AlarmRules = Rules.DeepCopy();
                Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.AlarmRuleModifiedFormat, rule.Name));
            }
            else
            {
                // On cancel the in-place edits are thrown away by reloading the last saved rules;
                // the count is unchanged, so the saved index stays valid.
                lstRules.ItemsSource = Rules = Preferences.AlarmRules.DeepCopy();
            }

            lstRules.SelectedIndex = selectedIndex;
        }

        private void DeleteAlarmRule_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens without a selection or if the user declines the confirmation.
            if (lstRules.SelectedItem == null || MessageBox.Show(LORRIRIA.Properties.AlarmRuleRes.ConfirmDeleteAlarmRule,
                LORRIRIA.Properties.Resources.AreYouSure, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }

            AlarmRule rule = lstRules.SelectedItem as AlarmRule;

            Rules.Remove(rule);

            // With fewer than two rules nothing can move down.
            if (Rules.Count < 2)
                btnMoveDown.IsEnabled = false;
            Preferences.AlarmRules = Rules.DeepCopy();
            Extensions.Refresh(lstRules);
            // The removed rule object still holds its name for the audit entry.
            Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.AlarmRuleDeletedFormat, rule.Name));
        }

        private void DuplicateAlarmRule_Click(object sender, RoutedEventArgs e)
        {
            AlarmRule rule = lstRules.SelectedItem as AlarmRule;

            if (rule == null) return;

            // Editing a clone leaves the original untouched if the dialog is cancelled.
            AlarmRule newRule = (AlarmRule)rule.Clone();
            var dialog = new AlarmRuleDialog(currentDevices, newRule, false) { Owner = this };

            if (dialog.ShowDialog() == true)
            {
                // Trigger state is reset so the copy does not inherit the original's trigger
                // history.
                newRule.HasTriggered = false;
                newRule.LastTrigger = DateTimeExtensions.MinValueUTC;

                Rules.Add(newRule);
                Preferences.AlarmRules = Rules.DeepCopy();

                lstRules.SelectedItem = newRule;

                Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.AlarmRuleCreatedFormat, newRule.Name));
            }
        }

        private void MoveAlarmRuleUp_Click(object sender, RoutedEventArgs e)
        {
            MoveAlarmRule(-1);
            // A rule just moved up has a rule below it, so moving down is allowed again.
            btnMoveDown.IsEnabled = true;
        }

        private void MoveAlarmRuleDown_Click(object sender, RoutedEventArgs e)
        {
            MoveAlarmRule(1);
            // The move-down button is disabled when the selection sits on the last row.
            if (lstRules.SelectedIndex == lstRules.Items.Count - 1)
                btnMoveDown.IsEnabled = false;
        }

        /// <summary>
        /// A modifier of -1 moves the selected rule up and +1 down; moves past either end are
        /// ignored, so with three rules, index 2 and +1 gives newIndex 3 above max 2 and nothing
        /// moves.
        /// </summary>
        private void MoveAlarmRule(int modifier)
        {
            if (lstRules.Items.Count <= 1)
            {
                return;
            }

            var index = lstRules.SelectedIndex;
            var newIndex = index + modifier;
            var max = lstRules.Items.Count - 1;

            if (index < 0 || index > max || newIndex < 0 || newIndex > max)
            {
                return;
            }

            // Move reorders the bound collection directly; Preferences picks the change up only
            // when the window closes.
            Rules.Move(index, newIndex);
        }

        private void btnClearAlarmRules_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(LORRIRIA.Properties.AlarmRuleRes.ConfirmClearAllAlarmRules, LORRIRIA.Properties.Resources.AreYouSure, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // The emptied list is saved straight away.
                Rules.Clear();
                Preferences.AlarmRules = Rules.DeepCopy();
                Extensions.Refresh(lstRules);
            }
        }

        /// <summary>
        /// Keeps only the move-down button in step with the selection: off for a single rule or the
        /// last row, on otherwise; no selection leaves it unchanged.
        /// </summary>
        private void lstRules_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var index = lstRules.SelectedIndex;
            if (index < 0)
            {
                return;
            }
            if (lstRules.Items.Count == 1)
            {
                btnMoveDown.IsEnabled = false;
                return;
            }

            if (index == 0)
            {
                btnMoveDown.IsEnabled = true;
                return;
            }

            if (index == lstRules.Items.Count - 1)
            {
                btnMoveDown.IsEnabled = false;
                return;
            }

            btnMoveDown.IsEnabled = true;
        }

        private void CheckBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focusing a row's checkbox selects that row's rule, so the list buttons act on the
            // rule just touched.
            lstRules.SelectedItem = (sender as CheckBox).DataContext;
        }
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The checkbox's DataContext is the row's rule; the whole list is saved and the change
            // is logged under that rule's name.
            var alarm = (sender as CheckBox).DataContext as AlarmRule;
            Preferences.AlarmRules = Rules.DeepCopy();
            Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.AlarmRuleEnabledFormat, alarm.Name));
        }
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            var alarm = (sender as CheckBox).DataContext as AlarmRule;
            // Mirrors the checked handler but logs the rule as disabled.
            Preferences.AlarmRules = Rules.DeepCopy();
            Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.AlarmRuleDisabledFormat, alarm.Name));
        }
    }
}
