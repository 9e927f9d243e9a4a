using System;
using System.Windows;
using LORRIRIA.Security;

namespace LORRIRIA
{
    /// <summary>
    /// The program: starts the main window.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The name of the user working: the logged-in user when security is on, else the Windows user.
        /// </summary>
        public static string CurrentUser
        {
            get { return Secure.IsEnabled ? Secure.CurrentUserName : Environment.UserName; }
        }
    }
}
