/*
 * Runs a WPF sign-in dialog in one of two modes, chosen by properties set before the window loads.
 * With IsPasswordCheck set, it only re-confirms the signed-in user's password. Otherwise it sends
 * the username and password to Secure.LogInUser and branches on the result. Success raises
 * LoginSuccessful and closes the window, while failures show a message and leave the form open.
 * CheckUserCanLogIn guards both the valid and wrong-password paths against active lockouts.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Properties;

namespace LORRIRIA.Security
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow : Window
    {
        public LoginWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When true, the button only verifies the current user's password, and the loaded handler
        /// fills in that user's name.
        /// </summary>
        public bool IsPasswordCheck { get; set; }
        /// <summary>
        /// When true, the loaded handler prefills the username from ch.A and moves focus to the
        /// password box; within this class it is read only on Loaded.
        /// </summary>
        public bool IsAdminLogin { get; set; }

        string lastUsername = string.Empty;
        Dictionary<string, int> dictLoginAttempts = new System.Collections.Generic.Dictionary<string, int>();

        // Event Definitions
        internal event EventHandler LoginSuccessful;

        private void btnLogIn_Click(object sender, RoutedEventArgs e)
        {
            String username = txtUsername.Text;
            String password = txtPassword.Password;

            // Re-confirmation mode ignores the username box and never touches login attempts or
            // lockout.
            if (IsPasswordCheck)
            {
                // authenticate the current user's password - used to prompt user to confirm password before editing something
                if (string.IsNullOrWhiteSpace(password) || !Secure.AuthenticateCurrentUser(password))
                {
                    MessageBox.Show(LORRIRIA.Properties.Resources.IncorrectPassword);
                    return;
                }

                // Invoke LoginSuccessful Event in order to notify Parent window that Login Successful
                LoginSuccessful(this, EventArgs.Empty);

                // close authentication window
                Close();

                return;
            }

            // Blank or whitespace-only input is rejected before Secure is called, so it never
            // counts as a failed attempt.
            if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password))
            {
                MessageBox.Show(SecurityRes.BothUsernameAndPasswordRequired);
                return;
            }

            // Try to log the user in
            LoginValidationResult result = Secure.LogInUser(username, password);

            switch (result)
            {
                case LoginValidationResult.Valid:
                    // A correct password for a locked account is still refused here, before the
                    // window is hidden or expiry is checked.
                    if (!CheckUserCanLogIn())
                        break;

                    // Hidden rather than closed, so the form can be shown again if the user
                    // cancels the forced password change.
                    Hide();

                    // check if password expired or is near expiring...
                    int daysLeft = Secure.GetPasswordExpirationDaysLeft();

                    // Zero or fewer days forces a new password. Cancelling the dialog clears both
                    // fields and shows the form again without raising LoginSuccessful, resetting
                    // attempts or writing the audit entry.
                    if (daysLeft <= 0)
                    {
                        MessageBox.Show(SecurityRes.PasswordExpiredMessage);

                        UserPasswordDialog dialog = new UserPasswordDialog();
                        dialog.IsSetPassword = true;
                        // Refuses a new password that Secure still accepts as the current one, so
                        // the expired password cannot be reused.
                        dialog.PerformAdditionalValidation = (passwordToCheck) =>
                        {
                            if (Secure.AuthenticateCurrentUser(passwordToCheck))
                            {
                                MessageBox.Show(SecurityRes.TheSamePasswordCannotBeUsedTwice);
                                return false;
                            }

                            return true;
                        };

                        if (dialog.ShowDialog().GetValueOrDefault())
                        {
                            Secure.UpdateCurrentUserPassword(dialog.Password);
                        }
                        else
                        {
                            txtUsername.Text = txtPassword.Password = string.Empty;
                            Show();
                            return;
                        }
                    }
                    else if (daysLeft <= Math.Ceiling(Secure.Settings.PasswordWarning.TotalDays))
                    {
                        // The warning period is rounded up to whole days, so a 2.5-day setting
                        // warns whenever 3 or fewer days remain.
                        MessageBox.Show(string.Format(SecurityRes.PasswordExpirationWarningMultiDayFormat, daysLeft));
                    }

                    Secure.ResetLoginAttempts(username);
                    Secure.WriteToAuditTrail(AuditTrailRes.LoggedIn);

                    //Invoke LoginSuccessful Event in order to notify Parent window that Login Successful
                    LoginSuccessful(this, EventArgs.Empty);

                    Close();
                    break;

                case LoginValidationResult.InvalidUsername:
                    MessageBox.Show(SecurityRes.UserDoesNotExist);
                    break;

                case LoginValidationResult.InvalidPassword:
                    // While a lockout is still running, wrong guesses are not added to the attempt
                    // count.
                    if (!CheckUserCanLogIn())
                        break;

                    int loginAttempts = Secure.IncrementLoginAttempts(username);
                    // With a limit of 3, the third wrong password locks the account and reports
                    // the lockout length rounded up to whole minutes; earlier failures show the
                    // count against the limit.
                    if (loginAttempts >= Secure.Settings.LoginAttempts)
                    {
                        Secure.LockUser(username);

                        double lockoutTimeMins = Math.Ceiling(Secure.Settings.LockoutTime.TotalMinutes);

                        MessageBox.Show(string.Format(SecurityRes.LockedOutMessageMultiMinuteFormat, username, lockoutTimeMins));
                    }
                    else
                    {
                        MessageBox.Show(string.Format(SecurityRes.IncorrectPasswordAttemptsFormat, loginAttempts, Secure.Settings.LoginAttempts));
                    }

                    break;

                case LoginValidationResult.Deactivated:
                    MessageBox.Show(string.Format(SecurityRes.AccountDeactivatedFormat, username));
                    break;
            }
        }

        /// <summary>
        /// Returns false and shows the remaining minutes when Secure reports lockout time left for
        /// the typed username. An ArgumentException from that lookup also returns false, without a
        /// message. A lockout with 30 seconds left is shown as 1 minute, because the minutes are
        /// rounded up.
        /// </summary>
        private bool CheckUserCanLogIn()
        {
            TimeSpan lockedOutTime = TimeSpan.Zero;
            double lockoutTimeMins = 0;
            bool result = true;

            try
            {
                TimeSpan lockoutRemaining = Secure.GetLockoutTimeRemainingForUser(txtUsername.Text);

                if (lockoutRemaining > TimeSpan.Zero)
                {
                    lockedOutTime = lockoutRemaining;

                    lockoutTimeMins = Math.Ceiling(lockedOutTime.TotalMinutes);

                    MessageBox.Show(string.Format(SecurityRes.UserStillLockedMultiMinuteFormat, txtUsername.Text, lockoutTimeMins));

                    result = false;
                }
            }
            catch (ArgumentException)
            {
                result = false;
            }

            return result;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void txtPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as PasswordBox).SelectAll();
        }

        /// <summary>
        /// Reads the mode properties on Loaded, so they must be set before the window is shown;
        /// admin mode takes precedence if both are set.
        /// </summary>
        private void IconlessWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsAdminLogin)
            {
                this.txtUsername.Text = ch.A(-1120512599);
                this.txtPassword.Focus();
            }
            else if (IsPasswordCheck)
            {
                this.txtUsername.Text = Secure.CurrentUser.Username;
            }
        }

        /// <summary>
        /// Checks that the typed username is non-blank and known to Secure before asking it to
        /// reset that user's password; the password box is not read.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            string username = txtUsername.Text;

            if (string.IsNullOrWhiteSpace(username))
            {
                MessageBox.Show(SecurityRes.UsernameCannotBeEmpty, SecurityRes.InvalidUsername);
                return;
            }

            if (!Secure.UserExists(username))
            {
                MessageBox.Show(SecurityRes.UserDoesNotExist, SecurityRes.InvalidUsername);
                return;
            }

            Secure.ResetPassword(username);
        }
    }
}
