/*
 * Runs a password dialog in two modes, chosen by IsSetPassword. When false, it changes the current
 * user's password: the old password is checked, and the change is made through Secure. When true,
 * it sets a new password without asking for the old one. OK_Click runs its checks in a fixed order
 * and stops at the first failure with a message box. Only a full pass sets DialogResult to true,
 * which closes the dialog.
 */
using MTCommon.Extensions;
using MTControls;
using System;
using System.Linq;
using System.Windows.Controls;

namespace LORRIRIA.Security {
	/// <summary>
	/// Interaction logic for UserPasswordDialog.xaml
	/// </summary>
	public partial class UserPasswordDialog : IconlessWindow {
		public UserPasswordDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The default of false starts the dialog in change-password mode.
		/// </summary>
		public static readonly System.Windows.DependencyProperty IsSetPasswordProperty =
			System.Windows.DependencyProperty.Register(nameof(IsSetPassword), typeof(bool), typeof(System.Windows.Window), new System.Windows.PropertyMetadata(false));
		public bool IsSetPassword {
			get { return (bool)GetValue(IsSetPasswordProperty); }
			set { SetValue(IsSetPasswordProperty, value); }
		}

		/// <summary>
		/// This reads the confirmation box, which OK_Click has already required to equal the
		/// new-password box.
		/// </summary>
		internal string Password { get { return this.txtConfirmPassword.Password; } }

		/// <summary>
		/// This optional hook runs after the built-in rules. Returning false keeps the dialog open
		/// without any message from here.
		/// </summary>
		private Func<string, bool> _PerformAdditionalValidation;
		internal Func<string, bool> PerformAdditionalValidation {
			get { return _PerformAdditionalValidation; }
			set { _PerformAdditionalValidation = value; }
		}

		private void OK_Click(object sender, System.Windows.RoutedEventArgs e) {
			// In change mode, the old password must authenticate the current user before anything
			// else is checked.
			if(!IsSetPassword && !Secure.AuthenticateCurrentUser(this.txtOldPassword.Password)) {
				System.Windows.MessageBox.Show(Properties.Resources.IncorrectPassword, Properties.SecurityRes.IncorrectPasswordNoPunctuation);
				return;
			}
			if(!this.txtPassword.Password.Equals(this.txtConfirmPassword.Password)) {
				System.Windows.MessageBox.Show(Properties.Resources.PasswordConfirmationDoesNotMatch, Properties.Resources.PasswordMismatch);
				return;
			}
			// The boxes already match at this point, so checking the confirmation value covers
			// both.
			if(this.Password == string.Empty) {
				System.Windows.MessageBox.Show(Properties.Resources.PasswordCannotBeEmpty, Properties.Resources.EmptyPassword);
				return;
			}
			// Rejecting whitespace here means a space can never count as the special character
			// tested below.
			if(this.Password.Any(c => c.IsWhiteSpaceExtended())) {
				System.Windows.MessageBox.Show(Properties.Resources.PasswordCannotHaveSpaces, Properties.SecurityRes.InvalidPasswordCharacters);
				return;
			}
			// A special character is anything that is neither a letter nor a digit.
			if(this.Password.Length < Secure.Settings.MinimumPasswordLength ||
				(Secure.Settings.PasswordMustIncludeCapitalLetter && !this.Password.Any(char.IsUpper)) ||
				(Secure.Settings.PasswordMustIncludeNumber && !this.Password.Any(char.IsDigit)) ||
				(Secure.Settings.PasswordMustIncludeSpecialChar && !this.Password.Any(c => !char.IsLetterOrDigit(c)))) {
				// The message lists every rule the settings enable, not only the ones that failed.
				// For example, minimum 8 with capitals required still shows the capital rule for
				// "abcdefgh".
				var msg = string.Format(Properties.SecurityRes.CharMinRequirementFormat, Secure.Settings.MinimumPasswordLength);
				if(Secure.Settings.PasswordMustIncludeCapitalLetter) {
					msg += Environment.NewLine + "\t- " + Properties.SecurityRes.MustIncludeCapitalLetter;
				}
				if(Secure.Settings.PasswordMustIncludeNumber) {
					msg += Environment.NewLine + "\t- " + Properties.SecurityRes.MustIncludeNumber;
				}
				if(Secure.Settings.PasswordMustIncludeSpecialChar) {
					msg += Environment.NewLine + "\t- " + Properties.SecurityRes.MustIncludeSpecialChar;
				}
				System.Windows.MessageBox.Show(Properties.SecurityRes.PasswordMustMeetRequirementsColon + Environment.NewLine + msg, Properties.SecurityRes.PasswordRequirementsNotMet);
				return;
			}

			// Reusing the old password is blocked only in change mode.
			if(!this.IsSetPassword && this.txtOldPassword.Password.Equals(this.Password)) {
				System.Windows.MessageBox.Show(Properties.SecurityRes.TheSamePasswordCannotBeUsedTwice);
				return;
			}
			if(PerformAdditionalValidation != null && !PerformAdditionalValidation(Password)) {
				return;
			}
			// In set mode no change is made here; the new value is only available through
			// Password.
			if(!IsSetPassword) {
				try {
					Secure.ChangePassword(this.txtOldPassword.Password, this.Password);
					System.Windows.MessageBox.Show(Properties.SecurityRes.PasswordChangedSuccessfully);
				} catch(ArgumentException e2) {
					System.Windows.MessageBox.Show(string.Format(Properties.SecurityRes.UnableToChangePassword0
						, e2.Message));
					// An ArgumentException keeps the dialog open, while other exceptions
					// propagate.
					return;
				}
			}
			// close window
			this.DialogResult = true;
		}

		/// <summary>
		/// Selecting all lets new typing replace the existing content.
		/// </summary>
		private void txtPassword_GotFocus(object sender, System.Windows.RoutedEventArgs e) {
			(sender as PasswordBox).SelectAll();
		}
	}
}
