/*
 * Collects a password in one of two modes. In simple mode it shows a single entry box; otherwise
 * it shows a set-password box with a confirmation box. The constructor picks the mode and focuses
 * the matching box, Input reads the box for that mode, and OK_Click checks set-mode entries before
 * accepting.
 */
using System;
using System.Windows;
using LORRIRIA.Properties;
using MTControls;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for SimplePasswordDialog.xaml
    /// </summary>
    public partial class SimplePasswordDialog : IconlessWindow
    {
        #region Data Members

        /// <summary>
        /// Set once in the constructor; Input and OK_Click both read it to choose the box and the
        /// checks.
        /// </summary>
        private bool simple = false;

        #endregion

        #region Constructors

        public SimplePasswordDialog(bool simpleInput)
        {
            InitializeComponent();
            simple = simpleInput;
            if(simple)
            {
                pnlPasswordConfirm.Visibility = Visibility.Collapsed;
                txtEnterPassword.Focus();
            }
            else
            {
                Title = Properties.Resources.SetPassword;
                // Set mode uses txtPassword and txtConfirmPassword, so the simple entry panel is
                // hidden.
                pnlEnterPassword.Visibility = Visibility.Collapsed;
                txtPassword.Focus();
            }            
            this.Refresh();
        }
        #endregion Constructors

        public string Input
        {
            get
            {
                if(simple)
                {
                    return txtEnterPassword.Password;
                }
                else
                {
                    return txtPassword.Password;
                }
            }
        }

        #region EventHandlers

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            //verify passwords match
            if (!simple)
            {
                // Only set mode is checked, so simple mode accepts even an empty entry.
                if (string.IsNullOrWhiteSpace(Input))
                {
                    MessageBox.Show(Properties.Resources.PasswordCannotBeEmpty, Properties.Resources.EmptyPassword);
                    return;
                }
                if (!txtPassword.Password.Equals(txtConfirmPassword.Password))
                {
                    MessageBox.Show(Properties.Resources.PasswordConfirmationDoesNotMatch, Properties.Resources.PasswordMismatch);
                    return;
                }
            }

            // Setting DialogResult closes a window opened with ShowDialog and returns true to the
            // caller.
            DialogResult = true;

        } //OK_Click

        #endregion EventHandlers
    } //Class
} //Namespace
