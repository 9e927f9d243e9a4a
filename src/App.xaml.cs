using System;
using System.Windows;
using LORRIRIA.Security;

namespace LORRIRIA
{
    /// <summary>
    /// The program: logs the user in and starts the main window.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The main window of the program.
        /// </summary>
        public MainWindow PrimaryWindow { get; private set; }

        /// <summary>
        /// The name of the user working: the logged-in user when security is on, else the Windows user.
        /// </summary>
        public static string CurrentUser
        {
            get { return Secure.IsEnabled ? Secure.CurrentUserName : Environment.UserName; }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            DispatcherUnhandledException += (s, args) => new ErrorHandler(args.Exception).ShowDialog();
            ActiproSoftware.Windows.Themes.ThemeManager.RegisterThemeCatalog(new CustomThemeCatalog());
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            if (!LORRIRIA.MainWindow.LogIn())
            {
                Shutdown();
                return;
            }
            PrimaryWindow = new MainWindow();
            MainWindow = PrimaryWindow;
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            PrimaryWindow.Show();
        }
    }
}
