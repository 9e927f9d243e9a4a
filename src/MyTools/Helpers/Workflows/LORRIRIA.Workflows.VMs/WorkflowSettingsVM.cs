/*
 * Edits one set of workflow settings, namely the action retry switch and count, the failure email
 * switch and the email recipients, copied from a WorkflowSettings object at construction. The
 * retry and email setters and both recipient commands call the save callback supplied by the
 * owner, which decides where the values go; WorkflowManagementVM, for instance, rebuilds and
 * stores the default settings from this object on every call. OverrideDefaultSettings raises
 * change notification without calling that callback. Editing is governed by the ManageWorkflows
 * permission.
 */
using MTControls.Helpers;
using MTControls.ViewModels;
using LORRIRIA.Controls;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace LORRIRIA.Workflows.VMs
{
    public class WorkflowSettingsVM : ViewModelViewServiceBase
    {
        #region Fields

        private bool _overrideDefaultSettings;
        private bool _isActionRetryEnabled;
        private int _actionRetryCount;
        private bool _isFailureEmailEnabled;
        /// <summary>
        /// May be null; SaveChanges then does nothing.
        /// </summary>
        private Action _saveAction;

        private readonly ICommand _addEmailRecipientsCommand;
        private readonly ICommand _removeEmailRecipientsCommand;

        /// <summary>
        /// Read once at construction, whereas the command checks query the permission each time
        /// they run.
        /// </summary>
        private readonly bool _areSettingsEditable;
        private readonly ObservableCollection<Contact> _emailRecipients;
        private readonly SelectedItemCollectionVM2<Contact> _emailRecipientsVM;

        #endregion //Fields


        #region Constructors

        public WorkflowSettingsVM(ViewService viewService, WorkflowSettings settings, Action saveAction, bool overrideDefault = false)
            : base(viewService)
        {
            _saveAction = saveAction;
            _overrideDefaultSettings = overrideDefault;
            _isActionRetryEnabled = settings.IsActionRetryEnabled;
            _actionRetryCount = settings.ActionRetryCount;
            _isFailureEmailEnabled = settings.IsFailureEmailEnabled;
            // Copied into a new collection, so adding or removing recipients here does not alter
            // the list held by the passed settings.
            _emailRecipients = new ObservableCollection<LORRIRIA.Email.Contact>(settings.EmailRecipients);
            // Wraps the same collection, so its SelectedItems refer to items in EmailRecipients.
            _emailRecipientsVM = new SelectedItemCollectionVM2<Contact>(EmailRecipients);
            _areSettingsEditable = Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows);
            _addEmailRecipientsCommand = new RelayCommand(_ => AddEmailRecipients(), a => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows));
            _removeEmailRecipientsCommand = new RelayCommand(_ => RemoveEmailRecipients(), _ => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) && EmailRecipientsVM.SelectedItems.Any());
        }

        #endregion //Constructors


        #region Properties

        public bool AreSettingsEditable { get { return _areSettingsEditable; } }
        public bool OverrideDefaultSettings
        {
            get { return _overrideDefaultSettings; }
            set
            {
                // Returning on an unchanged value skips the change notification.
                if (_overrideDefaultSettings == value)
                    return;

                // Unlike the other setters, this one does not call SaveChanges.
                _overrideDefaultSettings = value;

                OnPropertyChanged("OverrideDefaultSettings");
            }
        }

        public bool IsActionRetryEnabled 
        { 
            get { return _isActionRetryEnabled; }
            set
            {
                if (_isActionRetryEnabled == value)
                    return;

                _isActionRetryEnabled = value;

                // Saves before notifying, so PropertyChanged listeners run after the owner has
                // received the new value.
                SaveChanges();

                OnPropertyChanged("IsActionRetryEnabled");
            }
        }

        public int ActionRetryCount 
        { 
            get { return _actionRetryCount; }
            set
            {
                if (_actionRetryCount == value)
                    return;

                _actionRetryCount = value;
                
                SaveChanges();

                OnPropertyChanged("ActionRetryCount");
            }
        }

        public bool IsFailureEmailEnabled 
        { 
            get { return _isFailureEmailEnabled; }
            set
            {
                if (_isFailureEmailEnabled == value)
                    return;

                _isFailureEmailEnabled = value;

                SaveChanges();

                OnPropertyChanged("IsFailureEmailEnabled");
            }
        }

        public ObservableCollection<Contact> EmailRecipients { get { return _emailRecipients; } }
        public SelectedItemCollectionVM2<Contact> EmailRecipientsVM { get { return _emailRecipientsVM; } }

        public ICommand AddEmailRecipientsCommand { get { return _addEmailRecipientsCommand; } }

        public ICommand RemoveEmailRecipientsCommand { get { return _removeEmailRecipientsCommand; } }

        #endregion


        #region Methods

        private void AddEmailRecipients()
        {
            var allContacts = Preferences.Contacts; 
            // Offers only contacts that are not yet recipients; Except uses Contact's default
            // equality and also drops repeats in the contact list.
            var otherContacts = allContacts.Except(EmailRecipients);
            
            var dialog = new ListSelectionDialog(otherContacts, Resources.AddContacts, false);
            var service = new ViewService(dialog);
            // Only a true dialog result adds the chosen contacts; false or null adds nothing.
            if (ViewService.ShowDialog(dialog) ?? false)
            {
                foreach (Contact contact in dialog.SelectedItems)
                    EmailRecipients.Add(contact);
            }
            // Called whether or not the dialog was accepted.
            SaveChanges();
        }

        private void RemoveEmailRecipients()
        {
            // Iterates a snapshot of the selection, so removing recipients cannot disturb the
            // enumeration.
            foreach (var item in EmailRecipientsVM.SelectedItems.ToArray())
                EmailRecipients.Remove(item);
            SaveChanges();
        }

        private void SaveChanges()
        {
            _saveAction?.Invoke();
        }

        #endregion
    }
}
