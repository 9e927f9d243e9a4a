using System.Windows;
using LORRIRIA.Properties;
using MTControls;

namespace LORRIRIA.Security
{
    /// <summary>
    /// Asks the logged in user for a password and the meaning of a signature, and makes the signature.
    /// </summary>
    public partial class ElectronicSignatureDialog : IconlessWindow
    {
        public ElectronicSignatureDialog()
        {
            InitializeComponent();
            txtSigner.Text = string.Format("{0} {1} ({2})", Secure.CurrentUser.FirstName, Secure.CurrentUser.LastName, Secure.CurrentUserName);
            Loaded += (s, e) => txtPassword.Focus(); // the password is typed first
        }

        /// <summary>
        /// The signature made when the dialog closes with OK.
        /// </summary>
        public Signature Signature { get; private set; }

        private void Sign_Click(object sender, RoutedEventArgs e)
        {
            if (!Secure.AuthenticateCurrentUser(txtPassword.Password))
            {
                MessageBox.Show(Properties.Resources.IncorrectPassword, SecurityRes.ElectronicSignature);
                txtPassword.Clear(); // typed again, not after the refused one
                txtPassword.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(txtComment.Text))
            {
                MessageBox.Show(SecurityRes.AdditionalCommentsRequired, SecurityRes.ElectronicSignature);
                return;
            }
            Signature = new Signature(Secure.CurrentUser, txtComment.Text, rbAccept.IsChecked == true);
            DialogResult = true;
        }
    }
}
