using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using ActiproSoftware.Windows.Themes;
using LORRIRIA.Properties;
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
            LORRIRIA.MainWindow.InitializeFile(); // settings of an earlier version, before any is read
            ThemeManager.RegisterThemeCatalog(new CustomThemeCatalog());
            // the language and theme chosen in the settings
            WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture = Thread.CurrentThread.CurrentUICulture = new CultureInfo(Settings.Default.Culture);
            if (!string.IsNullOrWhiteSpace(Settings.Default.CurrentThemeName))
                ThemeManager.CurrentTheme = Settings.Default.CurrentTheme == (int)ThemeName.Office2016 || Settings.Default.CurrentTheme == (int)ThemeName.Office2016Touch
                    ? Settings.Default.CurrentThemeName + Settings.Default.CurrentThemeAccent
                    : Settings.Default.CurrentThemeName;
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
