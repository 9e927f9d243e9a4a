using System.Windows;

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

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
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
