using System.Windows;

namespace LORRIRIA
{
    /// <summary>
    /// The program: starts the main window.
    /// </summary>
    public partial class App : Application
    {
    }
}
