using System.Windows.Input;

namespace LORRIRIA
{
    /// <summary>
    /// Shows the wait cursor over the program while it is busy.
    /// </summary>
    public static class BusyIndicator
    {
        public static void ShowBusyIndicator()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public static void HideBusyIndicator()
        {
            Mouse.OverrideCursor = null;
        }
    }
}
