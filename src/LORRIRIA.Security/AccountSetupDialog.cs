namespace LORRIRIA.Security
{
    public partial class AccountSetupDialog
    {
        /// <summary>
        /// Sets up a new account: the password is asked for too.
        /// </summary>
        public AccountSetupDialog()
        {
            InitializeComponent();
        }
    }
}
