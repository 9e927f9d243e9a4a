namespace LORRIRIA.Security
{
    public partial class AccountSetupDialog
    {
        /// <summary>
        /// Sets up a new account, the first run's administrator: the password is asked for too.
        /// </summary>
        public AccountSetupDialog()
        {
            InitializeComponent();
            Title = Properties.SecurityRes.FirstRunAdminSetup;
            txtUsername.Text = SecurityConstants.Admin;
        }
    }
}
