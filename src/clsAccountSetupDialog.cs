/*
 * Provides a WPF dialog that collects account details and validates them when OK is clicked. The
 * visibility of the password grid selects the mode. When the grid is visible, the password must be
 * non-empty, must match its confirmation, must contain no whitespace and must meet the configured
 * policy. When the grid is hidden, the password checks are skipped. In both modes the email must
 * be well-formed and not already used by another user. In edit mode, changed names and email are
 * copied onto the stored user before the dialog closes with a true result.
 */
using System;
using System.Linq;
using MTControls;
using MTCommon.Extensions;
using LORRIRIA.Properties;

namespace LORRIRIA.Security
{
    public partial class AccountSetupDialog : IconlessWindow
    {
        #region Constructors
        /// <summary>
        /// Chains to the parameterless constructor, then remembers the user so that OK_Click can
        /// write changes back to it.
        /// </summary>
        public AccountSetupDialog(User user)
            : this()
        {
            editUser = user;
            Title = SecurityRes.AccountSetup;

            // Initial values for edits
            txtUsername.Text = user.Username;
            // Collapsing the password grid makes OK_Click skip every password check, and this
            // dialog never changes the user's password.
            gridPass.Visibility = System.Windows.Visibility.Collapsed;

            txtFirstName.Text = user.FirstName;
            txtLastName.Text = user.LastName;
            txtEmail.Text = user.Email;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Callers read these values after the dialog returns true. OK_Click copies only the names
        /// and email onto editUser.
        /// </summary>
        public string Password
        {
            get { return txtPassword.Password; }
        }

        public string FirstName
        {
            get { return txtFirstName.Text; }
        }

        public string LastName
        {
            get { return txtLastName.Text; }
        }

        public string Email
        {
            get { return txtEmail.Text; }
        }
        #endregion

        #region Events
        private void OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The grid's visibility acts as the mode flag for the password checks.
            if (gridPass.Visibility == System.Windows.Visibility.Visible)
            {
                // If we are setting up a new account or changing the password, validate the passwords and requirements...
                if (string.IsNullOrWhiteSpace(txtPassword.Password))
                {
                    System.Windows.MessageBox.Show(Properties.Resources.PasswordCannotBeEmpty, Properties.Resources.EmptyPassword);
                    return;
                }
                if (!txtPassword.Password.Equals(txtPasswordConfirm.Password))
                {
                    System.Windows.MessageBox.Show(Properties.Resources.PasswordConfirmationDoesNotMatch, Properties.Resources.PasswordMismatch);
                    return;
                }
                // Whitespace gets its own message and is checked before the policy rules below.
                if (Password.Any(a => a.IsWhiteSpaceExtended()))
                {
                    System.Windows.MessageBox.Show(Properties.Resources.PasswordCannotHaveSpaces, LORRIRIA.Properties.SecurityRes.InvalidPasswordCharacters);
                    return;
                }
                // Any character that is not a letter or digit counts as special. For example, with
                // a minimum of 8 and a capital required, "abc12345" meets the length but fails,
                // and the message lists both rules.
                if (Password.Length < Secure.Settings.MinimumPasswordLength ||
                    (Secure.Settings.PasswordMustIncludeCapitalLetter && !Password.Any(char.IsUpper)) ||
                    (Secure.Settings.PasswordMustIncludeNumber && !Password.Any(char.IsDigit)) ||
                    (Secure.Settings.PasswordMustIncludeSpecialChar && !Password.Any(a => !char.IsLetterOrDigit(a))))
                {
                    // Build requirements list for message box...
                    string requirementsExplanation = string.Format(SecurityRes.CharMinRequirementFormat, Secure.Settings.MinimumPasswordLength);
                    if(Secure.Settings.PasswordMustIncludeCapitalLetter)
                        requirementsExplanation += "\n" + SecurityRes.MustIncludeCapitalLetter;
                    if(Secure.Settings.PasswordMustIncludeNumber)
                        requirementsExplanation += "\n" + SecurityRes.MustIncludeNumber;
                    if(Secure.Settings.PasswordMustIncludeSpecialChar)
                        requirementsExplanation += "\n" + SecurityRes.MustIncludeSpecialChar;
                    System.Windows.MessageBox.Show(SecurityRes.PasswordMustMeetRequirementsColon + "\n" + requirementsExplanation, SecurityRes.PasswordRequirementsNotMet); 
                    return;
                }
            }

            // Always validate the email
            if (!Extensions.IsValidEmail(txtEmail.Text))
            {
                System.Windows.MessageBox.Show(Properties.Resources.EmailMustBeInAValidFormat, Properties.Resources.InvalidEmailFormat);
                return;
            }

            // Make sure Email also isn't already being used...
            if (Secure.Users.Any(u =>
                                    //exclude "editUser" from the emailUsed check so they don't collide with themselves...
                                    (editUser == null || !u.Username.Equals(editUser.Username, StringComparison.InvariantCultureIgnoreCase)) &&
                                    u.Email.Equals(txtEmail.Text, StringComparison.InvariantCultureIgnoreCase)))
            {
                System.Windows.MessageBox.Show(SecurityRes.EmailAssignedToAnotherUser, SecurityRes.EmailInUse);
                return;
            }

            // If this is an edit operation set the edited values
            if (editUser != null)
            {
                // Each field is assigned only when it differs under a case-sensitive comparison.
                if (!editUser.FirstName.Equals(txtFirstName.Text))
                    editUser.FirstName = txtFirstName.Text;
                if (!editUser.LastName.Equals(txtLastName.Text))
                    editUser.LastName = txtLastName.Text;
                if (!editUser.Email.Equals(txtEmail.Text))
                    editUser.Email = txtEmail.Text;
            }

            // Reaching this line means every check passed. Each failed check returns early and
            // leaves the dialog open.
            DialogResult = true;
        }
        #endregion

        #region Private Members
        /// <summary>
        /// When this is null, OK_Click checks the email against every user and copies nothing back.
        /// </summary>
        private User editUser;
        #endregion
    }
}
