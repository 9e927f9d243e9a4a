// Stand-in for the maker's MTControls library: the styled message box that the task dialog helper makes.
using System.Windows;

namespace MTControls
{
    /// <summary>
    /// A message box kept with its text, caption and buttons until it is shown.
    /// </summary>
    public class StyledMessageBox
    {
        public StyledMessageBox(string text, string caption, MessageBoxButton buttons)
        {
            Text = text;
            Caption = caption;
            Buttons = buttons;
        }

        public string Text { get; private set; }
        public string Caption { get; private set; }
        public MessageBoxButton Buttons { get; private set; }

        /// <summary>The box that is shown; here the styled box shows itself.</summary>
        public StyledMessageBox UnderlyingMessageBox
        {
            get { return this; }
        }

        public MessageBoxResult Show()
        {
            return MessageBox.Show(Text, Caption, Buttons);
        }
    }

    public static class TaskDialog
    {
        public static StyledMessageBox CreateStyledMessageBox(string text, string caption, MessageBoxButton buttons)
        {
            return new StyledMessageBox(text, caption, buttons);
        }
    }
}
