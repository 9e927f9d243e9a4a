/*
 * Code-behind for a popup that inserts the value selected in subsBox into rtfEditor. Insertion can
 * be triggered by a button click or by double-clicking the list, and both paths share InsertText.
 * Its mouse-down handler marks the event handled, so the event does not bubble to parent elements.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LORRIRIA.Workflows.UI.WorkFlowActions
{
    /// <summary>
    /// Interaction logic for EditEmailWorkFlowActionPopup.xaml
    /// </summary>
    public partial class EditEmailWorkFlowActionPopup : UserControl
    {
        public EditEmailWorkFlowActionPopup()
        {
            InitializeComponent();
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Both triggers check the selection first, so a click or double-click with nothing
            // selected inserts nothing.
            if (this.subsBox.SelectedValue != null)
            {
                InsertText(this.subsBox.SelectedValue.ToString());
            }
        }

        private void InsertText(string text)
        {
            // The text goes in at the start of the current selection without replacing any
            // selected text. InsertTextInRun puts it into the run at that position.
            this.rtfEditor.Selection.Start.InsertTextInRun(text);
        }

        private void subsBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.subsBox.SelectedValue != null)
            {
                InsertText(this.subsBox.SelectedValue.ToString());
            }
        }
    }
}
