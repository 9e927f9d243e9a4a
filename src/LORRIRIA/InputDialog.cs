using System.Windows;
using System.Windows.Controls;
using MTControls;

namespace LORRIRIA
{
    /// <summary>
    /// Asks the user for one line of text.
    /// </summary>
    public class InputDialog : IconlessWindow
    {
        private readonly TextBox _input;

        public InputDialog(string prompt, string title, string input = "")
        {
            _input = new TextBox { Text = input ?? string.Empty, MinWidth = 280, Margin = new Thickness(0, 4, 0, 0) };
            Controls.ListSelectionDialog.Layout(this, title, new TextBlock { Text = prompt }, _input);
            Loaded += (s, e) =>
            {
                _input.Focus();
                _input.SelectAll();
            };
        }

        /// <summary>
        /// The text the user entered.
        /// </summary>
        public string Input
        {
            get { return _input.Text; }
        }
    }
}
