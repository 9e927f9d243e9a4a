/*
 * Code-behind for a WPF dialog that manages users and groups, shows a filtered audit trail and
 * prints it. The constructor copies Users, Groups and AuditTrail from Secure into dependency
 * properties for the XAML to bind to, and each create, update, activate, deactivate or delete call
 * into Secure is followed by reading those lists again so the bound views refresh. The New and
 * Edit buttons turn on the edit-mode flags, Update and Cancel turn them off, and the
 * PreviewMouseDown handlers on both lists ask whether to save an open edit before the selection
 * moves. The audit grid is filtered by the "auditSource" CollectionViewSource using the date
 * pickers and the user combo. OK asks about pending edits to an existing user or group, then saves
 * settings and closes with a true DialogResult.
 */
using System;
using LORRIRIA.Security.Audit;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Printing;
using System.Windows.Controls;
using System.Windows.Documents;
using LORRIRIA.Printing;
using MTCommon.Extensions;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA.Security
{
    /// <summary>
    /// Interaction logic for SecuritySettingsDialog.xaml
    /// </summary>
    public partial class SecuritySettingsDialog
    {
        #region Constructors

        public SecuritySettingsDialog()
        {
            InitializeComponent();

            // AuditTrail must be assigned before ResetAuditDateRange below, because that method
            // reads it to set the picker bounds.
            Users = Secure.Users;
            Groups = Secure.Groups;
            AuditTrail = Secure.AuditTrail;

            // Both date pickers use the same format string, so the start and end of the range
            // display alike.
            var format = Helpers.GetDateTimeFormat();
            dteStart.Format = dteEnd.Format = format;

            // Sets both pickers to span the first to the last audit entry, so the grid starts out
            // showing the whole trail.
            ResetAuditDateRange();

            bool expiration = Secure.Settings.IsPasswordExpirationEnabled; // its box edits the settings, which only OK saves
            // The lambda captures the value read when the dialog opened. Any close without a true
            // DialogResult, such as Cancel or the window's close button, writes that value back
            // and undoes what the checkbox changed in the live settings.
            Closed += (s, e) => { if (DialogResult != true) Secure.Settings.IsPasswordExpirationEnabled = expiration; };
        }

        #endregion

        #region Dependency properties

        /// <summary>
        /// These properties are registered with Window as the owner type. Values are set through
        /// SetValue, so bindings on them update when the lists are reassigned after each Secure
        /// call.
        /// </summary>
        public static readonly DependencyProperty UsersProperty = DependencyProperty.Register(
            "Users", typeof(List<User>), typeof(Window));

        public static readonly DependencyProperty GroupsProperty = DependencyProperty.Register(
            "Groups", typeof(List<Group>), typeof(Window));

        public static readonly DependencyProperty AuditTrailProperty = DependencyProperty.Register(
            "AuditTrail", typeof(List<AuditTrailEntry>), typeof(Window));

        public static readonly DependencyProperty CurrentUserProperty = DependencyProperty.Register(
            "CurrentUser", typeof(User), typeof(Window));

        public static readonly DependencyProperty CurrentGroupProperty = DependencyProperty.Register(
            "CurrentGroup", typeof(Group), typeof(Window));

        /// <summary>
        /// Defaults to false, so the group panel starts read-only until New or Edit is clicked.
        /// </summary>
        public static readonly DependencyProperty IsGroupInEditModeProperty = DependencyProperty.Register(
            "IsGroupInEditMode", typeof(bool), typeof(Window), new UIPropertyMetadata(false));


        /// <summary>
        /// The users to display.
        /// </summary>
        public IEnumerable<User> Users
        {
            // The property is exposed as IEnumerable but registered as List<User>, so any value
            // assigned must be a List<User> or SetValue rejects it. The setter is private, so only
            // this dialog replaces the list.
            get { return (IEnumerable<User>)GetValue(UsersProperty); }
            private set { SetValue(UsersProperty, value); }
        }
        public IEnumerable<Group> Groups
        {
            get { return (IEnumerable<Group>)GetValue(GroupsProperty); }
            private set { SetValue(GroupsProperty, value); }
        }

        public List<AuditTrailEntry> AuditTrail
        {
            get { return (List<AuditTrailEntry>)GetValue(AuditTrailProperty); }
            private set { SetValue(AuditTrailProperty, value); }
        }

        /// <summary>
        /// Read straight from Secure on each access. It is a plain property, so it raises no change
        /// notification.
        /// </summary>
        public IEnumerable<string> AuditUsers { get { return Secure.AuditUsers; } }

        public bool IsUserInEditMode
        {
            // Edit mode for users is not stored separately; it is the IsEnabled value of
            // pnlUserInfo. Turning it on enables that panel's controls, and reading it reports the
            // panel's current state.
            get { return (bool)pnlUserInfo.GetValue(IsEnabledProperty); }
            private set { pnlUserInfo.SetValue(IsEnabledProperty, value); }
        }

        public bool IsGroupInEditMode
        {
            get { return (bool)GetValue(IsGroupInEditModeProperty); }
            private set { SetValue(IsGroupInEditModeProperty, value); }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Assigned from the user list's selection and by the cancel and reload paths. Assigning
        /// the same instance again raises no change, which is why those paths set it to null first.
        /// </summary>
        public User CurrentUser
        {
            get { return (User)GetValue(CurrentUserProperty); }
            set { SetValue(CurrentUserProperty, value); }
        }

        /// <summary>
        /// The current group that is displayed for editing.
        /// </summary>
        public Group CurrentGroup
        {
            get { return (Group)GetValue(CurrentGroupProperty); }
            set { SetValue(CurrentGroupProperty, value); }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Window.ContentRendered"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            // Clears any grid selection once the content has first been drawn, so no audit row
            // starts out selected.
            auditGrid.SelectedItem = null;
        }

        #endregion

        #region Audit Trail Stuff

        private void auditTimeRange_ValueChanged(object sender, EventArgs e)
        {
            // A change to either date picker runs the audit filter again.
            RefreshTrail();
        }


        private void btnResetAuditDates_Click(object sender, RoutedEventArgs e)
        {
            ResetAuditDateRange();
        }

        private void ResetAuditDateRange()
        {
            // An empty trail leaves the pickers' values and bounds unchanged.
            if (AuditTrail.Count > 0)
            {
                // The first entry is taken as the earliest and the last as the latest, so this
                // depends on the trail being ordered by time. Timestamps are stored in binary form
                // and converted with FromUTCBinary.
                var min = AuditTrail.First().Timestamp.FromUTCBinary();
                var max = AuditTrail.Last().Timestamp.FromUTCBinary();

                // The chained assignments set the start value and both pickers' Minimum to the
                // earliest time, and the next line sets the end value and both Maximums to the
                // latest, so both pickers share one allowed span.
                dteStart.Value = dteStart.Minimum = dteEnd.Minimum = min;
                dteEnd.Value = dteStart.Maximum = dteEnd.Maximum = max;
            }
        }

        private void RefreshTrail()
        {
            var itemsViewSource = Resources["auditSource"] as CollectionViewSource;
            // If the resource is missing or has no View yet, the refresh is skipped instead of
            // throwing.
            if (itemsViewSource != null && itemsViewSource.View != null)
            {
                itemsViewSource.View.Refresh();
            }
        }

        #endregion

        #region Settings Stuff

        /// <summary>
        /// Handles the Click event of the btnOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Only an existing user being edited triggers the prompt. A new user still being
            // entered is dropped without asking when OK is pressed.
            if (IsUserInEditMode && !isNewUser)
            {
                var result = MessageBox.Show(string.Format(LORRIRIA.Properties.SecurityRes.ConfirmSaveChangesUserMessageFormat, CurrentUser.Username),
                                             LORRIRIA.Properties.SecurityRes.ConfirmSaveChangesUserTitle,
                                             MessageBoxButton.YesNoCancel);

                switch (result)
                {
                    case MessageBoxResult.Yes:
                        // A failed SaveUser has already shown its own message; returning keeps the
                        // dialog open so the user can correct the fields.
                        if (!SaveUser())
                        {
                            return;
                        }
                        break;
                    case MessageBoxResult.No:
                        // No carries on to saving settings without passing the panel's edits
                        // through SaveUser.
                        break;
                    case MessageBoxResult.Cancel:
                        return;
                }
            }

            if (IsGroupInEditMode && !isNewGroup)
            {
                var result = MessageBox.Show(string.Format(LORRIRIA.Properties.SecurityRes.ConfirmSaveChangesGroupMessageFormat, CurrentGroup.Name),
                                             LORRIRIA.Properties.SecurityRes.ConfirmSaveChangesGroupTitle,
                                             MessageBoxButton.YesNoCancel);

                switch (result)
                {
                    case MessageBoxResult.Yes:
                        // SaveGroup returns nothing and reports failure through groupSaveFailed.
                        // If it returns early because no group is selected, the flag keeps
                        // whatever value an earlier save left.
                        SaveGroup();
                        if (groupSaveFailed)
                        {
                            return;
                        }
                        break;
                    case MessageBoxResult.No:
                        break;
                    case MessageBoxResult.Cancel:
                        return;
                }
            }

            // Settings, including the password expiration flag, are saved before DialogResult is
            // set. Setting DialogResult closes a dialog opened with ShowDialog, and because it is
            // true, the Closed handler keeps the edited expiration value.
            Secure.SaveSettings();
            DialogResult = true;
        }

        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            // Assumes comboUsers has a selection. The string form of that selection is compared
            // with the all-users label and with each entry's username.
            var selectedName = comboUsers.SelectedItem.ToString();

            bool accept = false;

            // An empty picker gives default(DateTime) through GetValueOrDefault. An empty start
            // therefore excludes nothing, while an empty end rejects every entry dated after that
            // minimum.
            var start = dteStart.Value.GetValueOrDefault().TruncateMilliseconds();
            var end = dteEnd.Value.GetValueOrDefault().TruncateMilliseconds();

            var entry = e.Item as AuditTrailEntry;

            // Any item that is not an AuditTrailEntry is rejected.
            if (entry == null)
            {
                e.Accepted = false;
                return;
            }

            // The entry time goes through the same FromUTCBinary and TruncateMilliseconds steps as
            // the bounds, so both sides of the comparison use the same form.
            var date = entry.Timestamp.FromUTCBinary().TruncateMilliseconds();

            if (selectedName.Equals(LORRIRIA.Properties.SecurityRes.AllUsers))
            {
                accept = true;
            }
            else
            {
                // The username match is exact and case-sensitive.
                accept = (e.Item as AuditTrailEntry).Username == selectedName;
            }

            // The &= means an entry must pass both the user test and the inclusive date range to
            // be shown.
            accept &= date >= start && date <= end;

            e.Accepted = accept;
        }


        private void comboUsers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new user choice runs the filter again.
            RefreshTrail();
        }

        #endregion

        #region User Editting

        private void btnNewUser_Click(object sender, RoutedEventArgs e)
        {
            // isNewUser is set first. btnUpdateUser_Click and the OK and mouse-down handlers use
            // it to tell creating a user from editing one.
            isNewUser = true;
            IsUserInEditMode = true;
            // A new user needs both a username and a group, so both inputs are unlocked. Edits to
            // existing users keep the username locked.
            txtUsername.IsEnabled = comboGroup.IsEnabled = true;
            // A fresh User gives the bound panel empty fields. The list selection stays on the
            // previously selected user.
            CurrentUser = new User();
            comboGroup.SelectedIndex = 0;
        }


        private void btnEditUser_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentUser == null || isNewUser) // a new user is already being edited, and has no name yet
            {
                return;
            }

            IsUserInEditMode = true;
            // For the Admin account, the username and group inputs stay disabled; all other
            // accounts get both inputs enabled.
            txtUsername.IsEnabled = comboGroup.IsEnabled = !CurrentUser.Username.Equals(LORRIRIA.SecurityConstants.Admin);
        }

        /// <summary>
        /// Handles the Click event of the btnUpdate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnUpdateUser_Click(object sender, RoutedEventArgs e)
        {
            // This check applies to both creating and updating.
            if (comboGroup.SelectedItem == null)
            {
                MessageBox.Show(LORRIRIA.Properties.SecurityRes.AGroupMustBeSelected,
                                LORRIRIA.Properties.SecurityRes.NoGroupSelected);
                return;
            }

            if (isNewUser) // Creating a new User.
            {
                // The cursor is saved before validation. An empty username returns before the wait
                // cursor is ever set.
                var oldCursor = this.Cursor;
                if (string.IsNullOrWhiteSpace(txtUsername.Text))
                {
                    MessageBox.Show(LORRIRIA.Properties.SecurityRes.UsernameCannotBeEmpty,
                                    LORRIRIA.Properties.SecurityRes.InvalidUsername);
                    return;
                }
                try
                {
                    Cursor = Cursors.Wait;
                    // The new user is created from the text boxes and the selected group's ID.
                    // Secure may throw ArgumentException, which is caught below.
                    Secure.CreateUser(txtUsername.Text,
                                      (comboGroup.SelectedItem as Group).GroupID,
                                      txtFirst.Text,
                                      txtLast.Text,
                                      txtEmail.Text);
                    // Both lists are read again so the new user and its audit entry appear.
                    Users = Secure.Users;
                    AuditTrail = Secure.AuditTrail;

                    // Selects the last row of the refreshed list, which raises SelectionChanged
                    // and loads that user into CurrentUser.
                    lstUsers.SelectedIndex = lstUsers.Items.Count - 1;
                    
                }
                catch (ArgumentException ex)
                {
                    MessageBox.Show(string.Format(LORRIRIA.Properties.SecurityRes.UnableToCreateUser0, ex.Message));

                    // Resetting CurrentUser to null and back forces a property change, so the
                    // panel reloads the selected user's stored values over the rejected input.
                    var selection = lstUsers.SelectedItem as User;

                    if (selection != null)
                    {
                        CurrentUser = null;
                        CurrentUser = selection;
                    }
                }
                finally
                {
                    Cursor = oldCursor;
                }

                // Execution reaches this point after a failed create too, so edit mode ends below
                // and the rejected entry is not kept for another try.
                txtUsername.IsEnabled = false;
            }
            else // Editting an existing one.
            {
                // SaveUser writes to the list's selected user, not to CurrentUser, so a missing
                // selection ends here.
                var selectedUser = lstUsers.SelectedItem as User;

                if (selectedUser == null || !SaveUser())
                {
                    return;
                }

                // Users was reassigned inside SaveUser, so the same user is selected again and
                // loaded into CurrentUser.
                lstUsers.SelectedItem = selectedUser;
                CurrentUser = selectedUser;
                // Clearing and restoring the group selection makes lstGroups_SelectionChanged run
                // again. That recomputes the group's delete button and users label after the user
                // may have moved between groups.
                var selectedGroup = lstGroups.SelectedItem as Group;
                lstGroups.SelectedItem = null;
                lstGroups.SelectedItem = selectedGroup;
            }

            IsUserInEditMode = false;
            isNewUser = false;
        }

        /// <summary>
        /// Saves any updates made to the currently selected user.
        /// </summary>
        /// <returns>True if the user's changes were made.</returns>
        private bool SaveUser()
        {
            // Checks run in order: a user is selected, the username is unchanged, the email is not
            // used by another user, and a group is selected. The first failure returns false, and
            // nothing has been written yet at that point.
            var user = lstUsers.SelectedItem as User;

            if (user == null)
            {
                return false;
            }

            // The username box is only compared here; usernames cannot be changed through an edit.
            if (txtUsername.Text != user.Username)
            {
                MessageBox.Show(LORRIRIA.Properties.SecurityRes.UsernameCannotBeChanged,
                                LORRIRIA.Properties.SecurityRes.CannotChangeUsername);
                return false;
            }

            // Email comparison is exact and case-sensitive, so "A@x" and "a@x" count as different
            // addresses. The user being saved is excluded by username.
            if (Secure.Users.Any(a => a.Email.Equals(txtEmail.Text) && !a.Username.Equals(user.Username)))
            {
                MessageBox.Show(LORRIRIA.Properties.SecurityRes.EmailAssignedToAnotherUser,
                                LORRIRIA.Properties.SecurityRes.EmailInUse);
                return false;
            }

            var newGroup = comboGroup.SelectedItem as Group;

            if (newGroup == null)
            {
                return false;
            }

            try
            {
                // Keep track of each thing that changed.
                var changed = new List<string>();

                // Each field is compared before it is overwritten, so only real changes are named
                // in the audit text. The assignments happen whether or not a change was found.
                if (user.Group != newGroup)
                {
                    changed.Add(Properties.Resources.GroupLowercase);
                }
                user.Group = newGroup;

                if (!user.FirstName.Equals(txtFirst.Text))
                {
                    changed.Add(Properties.Resources.FirstNameLowercase);
                }
                user.FirstName = txtFirst.Text;

                if (!user.LastName.Equals(txtLast.Text))
                {
                    changed.Add(Properties.Resources.LastNameLowercase);
                }
                user.LastName = txtLast.Text;

                if (!user.Email.Equals(txtEmail.Text))
                {
                    changed.Add(Properties.Resources.EmailLowercase);
                }
                user.Email = txtEmail.Text;

                // With no changes, UpdateUser and the audit write are skipped, but the lists are
                // still read again and true is returned.
                if (changed.Count > 0)
                {
                    // Combine all the things that changed into one string.
                    string result = changed.Aggregate((a, b) => a + (string.IsNullOrWhiteSpace(a) ? string.Empty : LocalizeDictionary.CurrentCulture.TextInfo.ListSeparator + Properties.Resources.Space) + b);
                    // The User object was already modified above. If UpdateUser throws, the
                    // in-memory object keeps the new values and no audit entry is written.
                    Secure.UpdateUser(user);
                    // Report what was changed in the audit trail.
                    Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.UpdatedUserFormat, user.Username, result));
                }

                Users = Secure.Users;
                AuditTrail = Secure.AuditTrail;

                return true;
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException is caught and reported; SaveUser then returns false, so
                // callers keep the dialog in its current state.
                MessageBox.Show(string.Format(LORRIRIA.Properties.SecurityRes.UnableToUpdateUserFormat, ex.Message));
                return false;
            }

        }


        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Leaves edit mode and reloads the selected user through a null-then-reassign, so the
            // panel shows the stored values again.
            IsUserInEditMode = false;
            isNewUser = false;
            var selection = lstUsers.SelectedItem as User;

            CurrentUser = null;
            CurrentUser = selection;
        }

        /// <summary>
        /// Handles the Click event of the btnDeleteUser control.
        /// </summary>
        private void ToggleUserActive_Click(object sender, RoutedEventArgs e)
        {
            // The same button toggles between deactivating and activating, based on the selected
            // user's IsActive value.
            var user = lstUsers.SelectedItem as User;

            if (user == null)
            {
                return;
            }

            if (user.IsActive)
            {
                Deactivate(user);
            }
            else
            {
                Activate(user);
            }
        }

        /// <summary>
        /// Deactivates the specified user.
        /// </summary>
        /// <param name="user">The user to be deactivated.</param>
        private void Deactivate(User user)
        {
            // Deactivation asks for confirmation first; activation below does not.
            if (MessageBox.Show(LORRIRIA.Properties.SecurityRes.ConfirmDeactivateUserMessage,
                                LORRIRIA.Properties.SecurityRes.ConfirmDeactivateUserTitle,
                                MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }

            try
            {
                Secure.DeactivateUser(user);
                // After the lists are read again, the same User instance is selected so the panel
                // stays on it.
                Users = Secure.Users;
                AuditTrail = Secure.AuditTrail;
                lstUsers.SelectedItem = user;
                MessageBox.Show(LORRIRIA.Properties.SecurityRes.UserDeactivated,
                                LORRIRIA.Properties.SecurityRes.Deactivated);
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show(string.Format(LORRIRIA.Properties.SecurityRes.UnableToDeactivateUserFormat, ex.Message));
            }

        }

        private void Activate(User user)
        {
            try
            {
                // No confirmation is asked here. Failures from Secure arrive as ArgumentException
                // and are shown to the user.
                Secure.ActivateUser(user);
                Users = Secure.Users;
                AuditTrail = Secure.AuditTrail;
                lstUsers.SelectedItem = user;
                MessageBox.Show(LORRIRIA.Properties.SecurityRes.UserActivated,
                                LORRIRIA.Properties.SecurityRes.Activated);
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show(string.Format(LORRIRIA.Properties.SecurityRes.UnableToActivateUserFormat, ex.Message));
            }
        }



        /// <summary>
        /// Handles the Clicked event of the btnResetPassword control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnResetPassword_Click(object sender, RoutedEventArgs e)
        {
            // Confirmation is asked before the selection is checked, so with no user selected the
            // dialog still appears and then nothing happens.
            if (MessageBox.Show(LORRIRIA.Properties.SecurityRes.ConfirmResetPasswordMessage,
                                LORRIRIA.Properties.SecurityRes.ConfirmResetPasswordTitle,
                                MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                var user = lstUsers.SelectedItem as User;

                if (user == null)
                {
                    return;
                }

                if (string.IsNullOrWhiteSpace(user.Username))
                {
                    MessageBox.Show(LORRIRIA.Properties.SecurityRes.UsernameCannotBeEmpty,
                                    LORRIRIA.Properties.SecurityRes.InvalidUsername);
                    return;
                }

                // Only the username is passed to Secure.
                Secure.ResetPassword(user.Username);
            }
        }

        /// <summary>
        /// Handles the Clicked event of the btnResetLockout control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnResetLockout_Click(object sender, RoutedEventArgs e)
        {
            var user = lstUsers.SelectedItem as User;

            if (user == null)
            {
                return;
            }

            // After unlocking, the button is disabled until the next selection recomputes it from
            // the remaining lockout time.
            Secure.UnlockUser(user.Username);
            MessageBox.Show(LORRIRIA.Properties.SecurityRes.LockoutReset);
            btnResetLockout.IsEnabled = false;
        }

        /// <summary>
        /// Handles the SelectionChanged event of the lstUsers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void lstUsers_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // With no selection, Edit and Delete are disabled, while CurrentUser and the lockout
            // button keep their last values.
            if (lstUsers.SelectedItem == null)
            {
                btnEditUser.IsEnabled =
                btnDeleteUser.IsEnabled = false;
                return;
            }

            // Reset Lockout is enabled only while the selected user's remaining lockout time is
            // above zero.
            btnResetLockout.IsEnabled = Secure.GetLockoutTimeRemainingForUser((lstUsers.SelectedItem as User).Username) > TimeSpan.Zero;

            CurrentUser = lstUsers.SelectedItem as User;
            // Any account except Admin can be edited, and Admin itself can be edited only when the
            // logged-in user is Admin.
            btnEditUser.IsEnabled = !CurrentUser.Username.Equals(LORRIRIA.SecurityConstants.Admin) || 
                                    Secure.CurrentUser.Username.Equals(LORRIRIA.SecurityConstants.Admin);

            // The Admin account is also excluded.
            btnDeleteUser.IsEnabled = CurrentUser != Secure.CurrentUser && // Can't delete currently logged in user.
                                      !CurrentUser.Username.Equals(LORRIRIA.SecurityConstants.Admin);
        }


        void lstUsers_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the clicked element to its ListBoxItem. Clicks outside an item, or on
            // the item already selected, are left alone.
            var parent = ((FrameworkElement)e.OriginalSource).GetParent<ListBoxItem>();

            if (parent != null && parent.Content != lstUsers.SelectedItem)
            {
                // The prompt appears only when an edit is open.
                if (IsUserInEditMode)
                {
                    var result = MessageBox.Show(LORRIRIA.Properties.SecurityRes.ConfirmSaveChangesCurrentUserMessage,
                                                 LORRIRIA.Properties.SecurityRes.ConfirmSaveChangesUserTitle,
                                                 MessageBoxButton.YesNoCancel);
                    switch (result)
                    {
                        case MessageBoxResult.Yes:
                            if (isNewUser)
                                btnUpdateUser_Click(sender, e); // a new user is created, as Update creates it; one without name or group stays
                            // After btnUpdateUser_Click, a successful or failed create has cleared
                            // edit mode and lets the switch go on. If it returned early for a
                            // missing name or group, edit mode is still on and the click is
                            // blocked. For an existing user, a failed SaveUser blocks it.
                            if (IsUserInEditMode && (isNewUser || !SaveUser()))
                            {
                                // Marking the preview event handled stops the list from changing
                                // its selection, so the edit stays open.
                                e.Handled = true;
                                return;
                            }
                            IsUserInEditMode = false;
                            isNewUser = false;
                            // The clicked item is selected here directly, once edit mode has been
                            // cleared.
                            lstUsers.SelectedItem = parent.Content;
                            break;
                        case MessageBoxResult.No:
                            // Secure.CancelChanges is given the user still selected before the
                            // switch.
                            Secure.CancelChanges(lstUsers.SelectedItem as User);
                            IsUserInEditMode = false;
                            isNewUser = false;
                            lstUsers.SelectedItem = parent.Content;
                            break;
                        case MessageBoxResult.Cancel:
                            // Cancel keeps both the current selection and the open edit.
                            e.Handled = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btnEmailSettings control.
        /// </summary>
        private void btnEmailSettings_Click(object sender, RoutedEventArgs e)
        {
            // The settings dialog is owned by this window, opens modally on its email tab, and
            // blocks until it is closed.
            var settings = new SettingsDialog() { Owner = this };
            settings.EmailSettingsTab.IsSelected = true;
            settings.ShowDialog();
        }

        #endregion

        #region Group Editting

        /// <summary>
        /// Handles the Click event of the btnNewGroup control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnNewGroup_Click(object sender, RoutedEventArgs e)
        {
            // As with users, isNewGroup decides whether Update creates a group or saves the
            // selected one.
            isNewGroup = true;
            IsGroupInEditMode = true;
            // A fresh Group gives the bound panel empty fields. The list selection is left as it
            // was.
            CurrentGroup = new Group();
        }

        /// <summary>
        /// Handles the Click event of the btnEditGroup control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnEditGroup_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentGroup == null)
            {
                return;
            }

            // Edit is disabled for the admin group in lstGroups_SelectionChanged, so this is
            // normally reached only for other groups.
            IsGroupInEditMode = true;
        }


        /// <summary>
        /// Handles updating a group
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnUpdateGroup_Click(object sender, RoutedEventArgs e)
        {
            if (isNewGroup) // Creating a new group.
            {
                var oldCursor = this.Cursor;

                // A separate Group is built from the name box and the permission list, not from
                // CurrentGroup.
                var group = new Group();
                group.Name = txtGroupName.Text;
                // The permission list's value is cast to UserPermissions and stored as its integer
                // flags.
                group.PermissionFlags = (int)(UserPermissions)lstPermissions.EnumValue;
                try
                {
                    Cursor = Cursors.Wait;

                    Secure.CreateGroup(group);
                    Groups = Secure.Groups;
                    AuditTrail = Secure.AuditTrail;

                    // Selects the last row, which raises SelectionChanged and loads that group
                    // into CurrentGroup.
                    lstGroups.SelectedIndex = lstGroups.Items.Count - 1;
                }
                catch (ArgumentException ex)
                {
                    MessageBox.Show(string.Format(LORRIRIA.Properties.SecurityRes.UnableToCreateGroupFormat, ex.Message));
                    // On failure, the previously selected group is reloaded through
                    // null-then-reassign, so its stored values replace the rejected input.
                    var selected = lstGroups.SelectedItem as Group;
                    if (selected != null)
                    {
                        CurrentGroup = null;
                        CurrentGroup = selected;
                    }
                }
                finally
                {
                    Cursor = oldCursor;
                }
            }
            else // Editing an existing one.
            {
                var selectedGroup = lstGroups.SelectedItem as Group;

                if (selectedGroup == null)
                {
                    return;
                }

                // This path ends edit mode whether or not SaveGroup succeeded; groupSaveFailed is
                // read only by btnOK_Click.
                SaveGroup();

                // Groups was reassigned inside SaveGroup, so the group is selected again and
                // reloaded.
                lstGroups.SelectedItem = selectedGroup;
                CurrentGroup = selectedGroup;
            }

            IsGroupInEditMode = false;
            isNewGroup = false;
        }


        /// <summary>
        /// Saves any updates made to the selected group.
        /// </summary>
        private void SaveGroup()
        {
            var group = lstGroups.SelectedItem as Group;

            if (group == null)
            {
                return;
            }
            
            // The new name and flags are written into the selected Group before UpdateGroup. If
            // that call throws, the in-memory object keeps them.
            group.Name = txtGroupName.Text;
            group.PermissionFlags = (int)(UserPermissions)lstPermissions.EnumValue;

            try
            {
                // The flag is reset before each attempt, so btnOK_Click sees the result of this
                // call only.
                groupSaveFailed = false;
                Secure.UpdateGroup(group);
                Groups = Secure.Groups;
                AuditTrail = Secure.AuditTrail;
            }
            catch (ArgumentException ex)
            {
                groupSaveFailed = true;
                MessageBox.Show(string.Format(LORRIRIA.Properties.SecurityRes.UnableToUpdateGroupformat, ex.Message));
            }
        }


        /// <summary>
        /// Handles cancelling out of updating group.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnCancelUpdateGroup_Click(object sender, RoutedEventArgs e)
        {
            IsGroupInEditMode = false;
            isNewGroup = false;
            var selected = lstGroups.SelectedItem as Group;
            // Secure.CancelChanges is given the selected group before it is reloaded through
            // null-then-reassign.
            Secure.CancelChanges(selected);
            CurrentGroup = null;
            CurrentGroup = selected;
        }


        /// <summary>
        /// Handles the Click event of the btnDeleteGroup control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnDeleteGroup_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(LORRIRIA.Properties.SecurityRes.ConfirmDeleteGroupMessage,
                                LORRIRIA.Properties.SecurityRes.ConfirmDeleteGroupTitle,
                                MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }
            // The index is captured before deletion. Afterwards the previous row is selected, and
            // row 0 when the first row was deleted: deleting index 3 selects 2, and deleting index
            // 0 selects 0.
            int index = lstGroups.SelectedIndex;
            var group = lstGroups.SelectedItem as Group;

            if (group == null)
            {
                return;
            }

            try
            {
                Secure.DeleteGroup(group);
                Groups = Secure.Groups;
                lstGroups.SelectedIndex = Math.Max(index - 1, 0);
                AuditTrail = Secure.AuditTrail;
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show(string.Format(LORRIRIA.Properties.SecurityRes.UnableToDeleteGroupFormat, ex.Message));
            }
        }


        /// <summary>
        /// Handles the SelectionChanged event of the lstGroups control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void lstGroups_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // With no selection, Edit and Delete are disabled while CurrentGroup keeps its last
            // value.
            if (lstGroups.SelectedItem == null)
            {
                btnEditGroup.IsEnabled =
                btnDeleteGroup.IsEnabled = false;
                return;
            }

            CurrentGroup = lstGroups.SelectedItem as Group;
            // The admin group can never be edited or deleted. A group with 2 users cannot be
            // deleted and shows lblUsersInGroup, while a group with no users can be deleted and
            // hides the label.
            btnEditGroup.IsEnabled = !CurrentGroup.Name.Equals(SecurityConstants.AdminGroup);
            btnDeleteGroup.IsEnabled = !CurrentGroup.Name.Equals(SecurityConstants.AdminGroup) && CurrentGroup.Users.Count == 0;
            lblUsersInGroup.Visibility = !CurrentGroup.Name.Equals(SecurityConstants.AdminGroup) && CurrentGroup.Users.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        void lstGroups_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Uses the same item lookup as the user list. Clicks outside an item, or on the
            // selected one, are ignored.
            var parent = ((FrameworkElement)e.OriginalSource).GetParent<ListBoxItem>();

            if (parent != null && parent.Content != lstGroups.SelectedItem)
            {
                if (IsGroupInEditMode)
                {
                    var result = MessageBox.Show(LORRIRIA.Properties.SecurityRes.ConfirmSaveChangesGroupMessage,
                                                 LORRIRIA.Properties.SecurityRes.ConfirmSaveChangesGroupTitle,
                                                 MessageBoxButton.YesNoCancel);
                    switch (result)
                    {
                        case MessageBoxResult.Yes:
                            // Unlike the user list, Yes always moves on to the clicked group
                            // without checking whether the save succeeded.
                            if (isNewGroup)
                                btnUpdateGroup_Click(sender, e); // a new group is created, as Update creates it
                            else
                                SaveGroup();
                            IsGroupInEditMode = false;
                            isNewGroup = false;
                            lstGroups.SelectedItem = parent.Content;
                            break;
                        case MessageBoxResult.No:
                            // No cancels the changes on the group selected before the switch, then
                            // moves to the clicked one.
                            Secure.CancelChanges(lstGroups.SelectedItem as Group);
                            IsGroupInEditMode = false;
                            isNewGroup = false;
                            lstGroups.SelectedItem = parent.Content;
                            break;
                        case MessageBoxResult.Cancel:
                            // Cancel keeps the current selection and the open edit.
                            e.Handled = true;
                            break;
                    }
                }
            }
        }

        #endregion

        #region Printing

        // Prints the audit trail.
        private void PrintAuditTrail_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new PrintDialog();
            // Lets the user choose a page range in the print dialog.
            dlg.UserPageRangeEnabled = true;

            if (dlg.ShowDialog() == true)
            {
                // The page size comes from the chosen print ticket. The paginator is disposed by
                // the using block after printing.
                var size = PrintHelper.GetPrintSize(dlg.PrintTicket);
                using (var paginator = new AuditTrailPaginator(new AuditTrailPrintSource(auditGrid), size))
                {
                    try
                    {
                        // WPF uses 96 device-independent units per inch, so 96 * .1 gives 9.6
                        // units, a tenth of an inch of padding.
                        paginator.Padding = new Thickness(96 * .1);
                        // For a chosen range, the paginator is wrapped so only those pages print.
                        // The audit entry records the from and to pages and the full PageCount.
                        if (dlg.PageRangeSelection == PageRangeSelection.UserPages)
                        {
                            dlg.PrintDocument(new PageRangeDocumentPaginator(paginator, dlg.PageRange),
                                              LORRIRIA.Properties.SecurityRes.AuditTrail);
                            Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.SecurityRes.PrintedAuditTrailPagesFormat,
                                                                    dlg.PageRange.PageFrom,
                                                                    dlg.PageRange.PageTo,
                                                                    paginator.PageCount));
                        }
                        else
                        {
                            dlg.PrintDocument(paginator, LORRIRIA.Properties.SecurityRes.AuditTrail);
                            // An audit entry is written only after PrintDocument returns without
                            // throwing.
                            Secure.WriteToAuditTrail(LORRIRIA.Properties.SecurityRes.PrintedAuditTrail);
                        }
                    }
                    catch (PrintQueueException)
                    {
                        // PrintQueueException is caught before the general handler, so queue and
                        // driver failures get their own message.
                        MessageBox.Show(LORRIRIA.Properties.SecurityRes.AuditTrailCouldNotBePrintedConfigDrivers, LORRIRIA.Properties.Resources.UnableToPrint);
                    }
                    catch(Exception ex)
                    {
                        MessageBox.Show(string.Format(LORRIRIA.Properties.SecurityRes.TheAuditTrailCouldNotBePrintedErrorFormat, ex.Message), LORRIRIA.Properties.Resources.UnableToPrint);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Set by btnNewUser_Click and cleared by Update, Cancel or a confirmed switch in the user
        /// list. It also keeps OK from prompting to save a new user.
        /// </summary>
        private bool isNewUser;
        /// <summary>
        /// The group counterpart of isNewUser, used the same way by the group handlers.
        /// </summary>
        private bool isNewGroup;
        /// <summary>
        /// Written only by SaveGroup and read by btnOK_Click to stop the dialog from closing after
        /// a failed group save.
        /// </summary>
        private bool groupSaveFailed;
    }
}
