// Stand-in for the Windows API Code Pack: its task dialog, here a plain WPF window that shows the text and one
// button per command link, and returns the result that a command link's handler closes it with.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum TaskDialogResult
    {
        None,
        Ok,
        Cancel
    }

    public enum TaskDialogStandardIcon
    {
        None,
        Warning
    }

    /// <summary>
    /// A button of a task dialog with a text and an instruction below it.
    /// </summary>
    public class TaskDialogCommandLink
    {
        public TaskDialogCommandLink(string name, string text, string instruction)
        {
            Name = name;
            Text = text;
            Instruction = instruction;
        }

        public string Name { get; }
        public string Text { get; }
        public string Instruction { get; }
        public bool Default { get; set; }
        public object HostingDialog { get; internal set; }

        public event EventHandler Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A modal dialog with a caption, a text, an icon and command links.
    /// </summary>
    public class TaskDialog
    {
        private Window _window;
        private TaskDialogResult _result;

        public string Caption { get; set; }
        public string Text { get; set; }
        public TaskDialogStandardIcon Icon { get; set; }
        public IntPtr OwnerWindowHandle { get; set; }
        public Collection<TaskDialogCommandLink> Controls { get; } = new Collection<TaskDialogCommandLink>();

        /// <summary>
        /// Shows the dialog until it is closed; Cancel when no command link closed it.
        /// </summary>
        public TaskDialogResult Show()
        {
            var panel = new StackPanel { Margin = new Thickness(12) };
            var header = new DockPanel { Margin = new Thickness(0, 0, 0, 12) };
            // Only the warning icon is drawn here, as a text glyph; the Code Pack shows the native
            // task dialog icon instead.
            if (Icon == TaskDialogStandardIcon.Warning)
                header.Children.Add(new TextBlock { Text = "\u26A0", FontSize = 24, Margin = new Thickness(0, 0, 12, 0) });
            header.Children.Add(new TextBlock { Text = Text, TextWrapping = TextWrapping.Wrap, MaxWidth = 400 });
            panel.Children.Add(header);
            foreach (var link in Controls)
            {
                link.HostingDialog = this;
                var content = new StackPanel();
                content.Children.Add(new TextBlock { Text = link.Text, FontWeight = FontWeights.Bold });
                content.Children.Add(new TextBlock { Text = link.Instruction, TextWrapping = TextWrapping.Wrap });
                var button = new Button { Content = content, IsDefault = link.Default, Margin = new Thickness(0, 4, 0, 0), Padding = new Thickness(8, 4, 8, 4), HorizontalContentAlignment = HorizontalAlignment.Left };
                button.Click += (s, e) => link.RaiseClick();
                panel.Children.Add(button);
            }
            _result = TaskDialogResult.Cancel;
            _window = new Window { Title = Caption, Content = panel, SizeToContent = SizeToContent.WidthAndHeight, ResizeMode = ResizeMode.NoResize, ShowInTaskbar = false, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            new WindowInteropHelper(_window).Owner = OwnerWindowHandle;
            _window.ShowDialog();
            _window = null;
            return _result;
        }

        public void Close(TaskDialogResult result)
        {
            _result = result;
            _window?.Close();
        }
    }
}
