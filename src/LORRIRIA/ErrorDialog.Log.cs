using System;

namespace LORRIRIA
{
    public partial class ErrorDialog
    {
        /// <summary>
        /// Adds a notification at the end of the log.
        /// </summary>
        public void AddLogError(MTError error)
        {
            // The time is in general date/time format, followed by two spaces, the error's text
            // and a line break. The description gets its own line only when it has non-whitespace
            // text.
            txtLog.AppendText(string.Format("{0:G}  {1}{2}{3}", error.Time, error, Environment.NewLine, string.IsNullOrWhiteSpace(error.Description) ? string.Empty : error.Description + Environment.NewLine));
            // Keeps the newest entry in view.
            txtLog.ScrollToEnd();
        }
    }
}
