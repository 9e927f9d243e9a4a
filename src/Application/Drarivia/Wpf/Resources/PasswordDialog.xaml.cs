/*
 * A window that checks a device's current password and, unless opened in simple mode, writes a new
 * password to the device. The constructor chooses which panels show from the simple flag, whether
 * the device already has a password, and the advanced or tech support modes. OK_Click then checks
 * the old password, compares the new and confirm entries, and runs the write on a worker thread
 * behind a progress dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VelleNix;
using MTControls;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for PasswordDialog.xaml
    /// </summary>
    public partial class PasswordDialog : IconlessWindow
    {
        private Device Device;
        private bool Simple;

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordDialog"/> class.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="simpleInput">if set to <c>true</c> [simple input].</param>
        public PasswordDialog(VelleNix.Device device, bool simpleInput)
        {
            InitializeComponent();

            Device = device;

            Simple = simpleInput;

            Title = string.Format("{0} ID:{1} SN:{2}", Title, device.ID, device.SerialNumber);

            // In full mode the old-password panel is hidden when no password is set or either mode
            // is on, because OK_Click skips the old-password check in those same cases.
            if (!simpleInput && (!Device.IsPasswordSet || Helpers.IsAdvancedModeEnabled || Helpers.IsTechSupportModeEnabled))
            {
                pnlOldPassword.Visibility = Visibility.Collapsed;

                txtPassword.Focus();
                this.Refresh();
            }

            // Simple mode only asks for the old password, so the confirm panel is hidden and focus
            // starts in the old-password box.
            if (simpleInput)
            {
                pnlPasswordConfirm.Visibility = Visibility.Collapsed;

                txtOldPassword.Focus();
                this.Refresh();
            }
        }

        /// <summary>
        /// Handles the Click event of the OK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (Device.IsPasswordSet)
            {
                // A wrong old password stops the dialog only when neither advanced nor tech
                // support mode is on.
                if (!Device.ValidatePassword(txtOldPassword.Password) && !Helpers.IsAdvancedModeEnabled && !Helpers.IsTechSupportModeEnabled)
                {
                    MessageBox.Show(Properties.Resources.IncorrectPassword);
                    return;
                }
            }

            if (!Simple)
            {
                // CompareTo returns 0 only when the two entries are equal, so any other result
                // means they differ.
                if (txtPassword.Password.CompareTo(txtConfirmPassword.Password) != 0)
                {
                    MessageBox.Show(Properties.Resources.PasswordConfirmationDoesNotMatch);
                    return;
                }

                // The worker lambda captures this string rather than the PasswordBox, which
                // belongs to the UI thread.
                string password = txtPassword.Password;

                ProgressDialog progressDlg = new ProgressDialog(Properties.Resources.WritingPasswordEllipsis, true);
                progressDlg.Owner = this;
                progressDlg.IsIndeterminate = true;
                progressDlg.SupportsCancellation = false;

                progressDlg.RunWorkerThreadShowDialog((a, b) => Device.WritePassword(password));

                // On failure the error message is shown, then execution continues and the dialog
                // still closes with a true result.
                if (!progressDlg.DialogResult.Value)
                {
                    MessageBox.Show(string.Format(Properties.Resources.UnableToWritePasswordFormat, progressDlg.Error.Message), Properties.Resources.UnableToWritePassword, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            DialogResult = true;
        }
    }
}
