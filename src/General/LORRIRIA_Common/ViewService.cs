using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// The common implementation of the IViewService used for communication with the view.
    /// </summary>
    public sealed class ViewService : IViewService
    {
        private Window _parent = null;
        private readonly IntPtr _handle;

        /// <summary>
        /// The constructor for the ViewService.
        /// </summary>
        /// <param name="parent">The owner window.</param>
        public ViewService(Window parent)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");

            _parent = parent;
            // The handle is read once here. If the window has no native window yet, it is
            // IntPtr.Zero and stays so.
            _handle = new WindowInteropHelper(parent).Handle;
        }

        /// <summary>
        /// The owner window.
        /// </summary>
        public Window Parent { get { return _parent; } }

        /// <summary>
        /// The handle to the window.
        /// </summary>
        public IntPtr Handle { get { return this._handle; } }

        /// <summary>
        /// Shows the window in a modal state, returning true when done.
        /// </summary>
        /// <param name="dialog">The window to display.</param>
        /// <returns>True when the user clicks OK, false otherwise.</returns>
        public bool? ShowDialog(Window dialog)
        {
            bool? result = null;
            // Invoke runs on the owner's dispatcher thread and blocks the caller until the dialog
            // closes, so callers on other threads get the result synchronously.
            _parent.Dispatcher.Invoke((Action)(() =>
            {
                // The owner is set before showing, so the dialog stays above its owner and closes
                // with it.
                dialog.Owner = this._parent;
                result = dialog.ShowDialog();
            }));
            return result;
        }

        /// <summary>
        /// Displays a non-modal window.
        /// </summary>
        /// <param name="dialog">The window to display.</param>
        /// <param name="closeHandler">The method to be called when the window closes.</param>
        public void Show(Window dialog, EventHandler closeHandler)
        {
            _parent.Dispatcher.Invoke(new Action(() =>
            {
                dialog.Owner = this._parent;
                // The handler is attached before Show and is never detached here.
                dialog.Closed += closeHandler;
                dialog.Show();
            }));
        }

        /// <summary>
        /// Displays a modal message box to the user and returns their choice.
        /// </summary>
        /// <param name="text">The text to be displayed.</param>
        /// <param name="caption">The caption of the message box.</param>
        /// <returns>The button that the user selected.</returns>
        public MessageBoxResult ShowMessage(string text, string caption)
        {
            return ShowMessage(text, caption, MessageBoxButton.OK);
        }

        /// <summary>
        /// Displays a modal message box, possesing a certain MessageBoxButton set, to the user and returns their choice.
        /// </summary>
        /// <param name="text">The message to be displayed.</param>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="button">A value from the MessageBoxButton class indicating the choice set of the user to be displayed with the message.</param>
        public MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton button)
        {
            MessageBoxResult result = MessageBoxResult.None;

            // Blocks until the user answers; None is returned only if the box never ran.
            _parent.Dispatcher.Invoke(new Action(() =>
            {
                result = MessageBox.Show(text, caption, button);
            }));

            return result;
        }

        /// <summary>
        /// Sets the Window.Dialog result to the value of the argument passed in.
        /// </summary>
        /// <param name="dialogResult">The value to be set.</param>
        public void Close(bool dialogResult = true)
        {
            _parent.Dispatcher.Invoke(new Action(() =>
                {
                    // A window shown modally is closed by setting DialogResult, which its
                    // ShowDialog then returns. On any other window, setting it throws, so the
                    // window is closed directly and the result is dropped.
                    if (_parent.IsModal())
                        _parent.DialogResult = dialogResult;
                    else
                        _parent.Close();
                }));
        }
    }
}
