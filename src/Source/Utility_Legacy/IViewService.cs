using System;
using System.Windows;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// The view service used to display windows and popups.
    /// </summary>
    public interface IViewService
    {
        #region Methods

        /// <summary>
        /// Shows a modal version of the dialog window w/the results.
        /// </summary>
        /// <param name="dialog">The dialog window to show.</param>
        /// <returns>Returns the results of the dialog.</returns>
        bool? ShowDialog(Window dialog);

        /// <summary>
        /// Shows a dialog window. 
        /// </summary>
        /// <param name="dialog">The dialog window to show.</param>
        void Show(Window dialog, EventHandler closeHandler);

        /// <summary>
        /// Shows a message dialog.
        /// </summary>
        /// <param name="text">The message text.</param>
        /// <param name="caption">The caption text.</param>
        /// <param name="button">The buttons to show.</param>
        /// <returns>Returns the dialog's result.</returns>
        MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton button);

        /// <summary>
        /// Closes the current window.
        /// </summary>
        /// <param name="dialogResult">The result of the dialog.</param>
        void Close(bool dialogResult = true);
        #endregion Methods
    }
}
