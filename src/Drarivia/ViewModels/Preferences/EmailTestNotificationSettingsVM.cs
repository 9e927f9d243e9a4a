/*
 * Edits the automatic email-test settings: an on/off switch, an interval given as an amount plus a
 * unit, and the recipient list. LoadSettings copies Preferences.EmailTestSettings into the
 * properties and turns the stored TimeSpan into a whole count of the chosen unit. SaveChanges
 * converts that count back, writes the object to Preferences, and starts or stops
 * EmailSettingsTestTimer when the on/off state changed. Recipients is edited through two commands:
 * one opens a selection dialog over the known contacts, and the other deletes the entries selected
 * in EmailRecipientsVM.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using MTCommon;
using MTControls.Helpers;
using MTControls.ViewModels;
using LORRIRIA.Controls;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using System.Windows.Input;

namespace LORRIRIA.PreferenceUI
{
    public class EmailTestNotificationSettingsVM : ViewModelViewServiceBase
    {
        public EmailTestNotificationSettingsVM(ViewService viewService) : base(viewService)
        {
            _Recipients = new ObservableCollection<Contact>();
            // The selection wrapper is built over Recipients, and RemoveRecipients reads its
            // SelectedItems to know what to delete.
            _EmailRecipientsVM = new SelectedItemCollectionVM2<Contact>(Recipients);
            _AddRecipientsCommand = new RelayCommand((_) => AddRecipients());
            // Remove is only enabled while at least one recipient is selected.
            _RemoveRecipientsCommand = new RelayCommand((_) => RemoveRecipients(), (_) => EmailRecipientsVM.SelectedItems.Any());
        }
        private bool _isAutoTestEnabled;
        public bool IsAutoTestEnabled
        {
            get { return _isAutoTestEnabled; }
            set
            {
                // Equal values return early so no redundant PropertyChanged is raised, and the
                // other setters follow the same pattern.
                if (_isAutoTestEnabled == value)
                {
                    return;
                }
                _isAutoTestEnabled = value;
                OnPropertyChanged("IsAutoTestEnabled");
            }
        }

        private int _testIntervalAmount;
        public int TestIntervalAmount
        {
            get { return _testIntervalAmount; }
            set
            {
                if (_testIntervalAmount == value)
                {
                    return;
                }
                _testIntervalAmount = value;
                OnPropertyChanged("TestIntervalAmount");
            }
        }

        private EmailTestIntervalType _testIntervalType;
        public EmailTestIntervalType TestIntervalType
        {
            get { return _testIntervalType; }
            set
            {
                if (_testIntervalType == value)
                {
                    return;
                }
                _testIntervalType = value;
                OnPropertyChanged("TestIntervalType");
            }
        }

        private readonly ObservableCollection<Contact> _Recipients;
        public ObservableCollection<Contact> Recipients
        {
            get { return _Recipients; }
        }

        private readonly SelectedItemCollectionVM2<Contact> _EmailRecipientsVM;
        public SelectedItemCollectionVM2<Contact> EmailRecipientsVM
        {
            get { return _EmailRecipientsVM; }
        }

        private readonly ICommand _AddRecipientsCommand;
        public ICommand AddRecipientsCommand
        {
            get { return _AddRecipientsCommand; }
        }

        private readonly ICommand _RemoveRecipientsCommand;
        public ICommand RemoveRecipientsCommand
        {
            get { return _RemoveRecipientsCommand; }
        }

        private void AddRecipients()
        {
            // Offers only contacts not already in Recipients, compared by the default equality
            // that Except uses.
            ListSelectionDialog dialog = new ListSelectionDialog(Preferences.Contacts.Except(Recipients), Resources.AddContacts, false);
            new ViewService(dialog);
            // Selected contacts are added only when the dialog returns true; false or null leaves
            // Recipients as it was.
            if (ViewService.ShowDialog(dialog) == true)
                foreach (Contact item in dialog.SelectedItems.Cast<Contact>())
                    Recipients.Add(item);
        }

        private void RemoveRecipients()
        {
            // The selection is copied first so the loop does not enumerate SelectedItems while
            // Recipients is being changed.
            foreach (Contact item in EmailRecipientsVM.SelectedItems.ToArray())
                Recipients.Remove(item);
        }

        public void SaveChanges()
        {
            EmailTestNotificationSettings settings = Preferences.EmailTestSettings;

            // Must be computed before the assignment below overwrites settings.IsAutoTestEnabled,
            // or it would always be false.
            bool settingStateChanged = settings.IsAutoTestEnabled != IsAutoTestEnabled;

            settings.IsAutoTestEnabled = IsAutoTestEnabled;
            settings.TestIntervalType = TestIntervalType;
            // Converts the amount and unit into a TimeSpan; Hours with 3, for example, gives three
            // hours. A unit outside the three cases leaves settings.TestInterval unchanged.
            switch (TestIntervalType)
            {
                case EmailTestIntervalType.Minutes:
                    settings.TestInterval = TimeSpan.FromMinutes(TestIntervalAmount);
                    break;
                case EmailTestIntervalType.Hours:
                    settings.TestInterval = TimeSpan.FromHours(TestIntervalAmount);
                    break;
                case EmailTestIntervalType.Days:
                    settings.TestInterval = TimeSpan.FromDays(TestIntervalAmount);
                    break;
            }
            settings.Recipients = Recipients.ToArray();
            Preferences.EmailTestSettings = settings;

            // The timer is touched only when the on/off state changes, so editing the interval
            // while the test is enabled does not start or stop it here.
            if (settingStateChanged)
            {
                if (IsAutoTestEnabled)
                    EmailSettingsTestTimer.Start();
                else
                    EmailSettingsTestTimer.Stop();
            }
        }

        public void LoadSettings()
        {
            TimeSpan interval;

            EmailTestNotificationSettings settings = Preferences.EmailTestSettings;

            this.IsAutoTestEnabled = settings.IsAutoTestEnabled;
            this.TestIntervalType = settings.TestIntervalType;
            // The cast truncates: a stored 90-minute interval with the unit Hours gives TotalHours
            // 1.5 and an amount of 1.
            switch (TestIntervalType)
            {
                case EmailTestIntervalType.Minutes:
                    interval = settings.TestInterval;
                    this.TestIntervalAmount = (int)interval.TotalMinutes;
                    break;
                case EmailTestIntervalType.Hours:
                    interval = settings.TestInterval;
                    this.TestIntervalAmount = (int)interval.TotalHours;
                    break;
                case EmailTestIntervalType.Days:
                    interval = settings.TestInterval;
                    this.TestIntervalAmount = (int)interval.TotalDays;
                    break;
            }
            // Adds to whatever Recipients already holds and does not clear it first.
            foreach (Contact item in settings.Recipients)
                Recipients.Add(item);
        }
    }
}
