/*
 * Window that shows an exception and sends it as a report. It displays the innermost message and
 * then a text trace of the whole chain. On load it writes the serialized report to the temp folder
 * and shows that path. A report is sent either by the button or, on closing, through a background
 * send under a progress dialog when AutomaticErrorSend is on. The serialized form is a header, the
 * build string, the ExceptionXElement XML, and diagnostics.
 */
using System;
using System.ComponentModel;
using System.IO;
using VelleNix;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using MTControls;
using LORRIRIA.ErrorReporting;
using MTCommon.Extensions;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for ErrorHandler.xaml
    /// </summary>
    public partial class ErrorHandler : Window
    {
        private Exception _WindowException;

        /// <summary>
        /// This is set only by the send button, so closing afterwards does not send a second copy.
        /// </summary>
        private bool HasSentException;

        public ErrorHandler(Exception e)
        {
            _WindowException = e;
            InitializeComponent();

            // GetBaseException gives the innermost cause: an IOException wrapped in another
            // exception shows the IOException message.
            txtMessage.Text = e.GetBaseException().Message;
            tbStackTrace.Text = e.Message + "\n" + e.StackTrace;
            var Exception = e.InnerException;
            // Appends each inner exception's message and stack trace, from outermost to innermost.
            while (Exception != null)
            {
                tbStackTrace.Text += "\n" + Exception.Message + Environment.NewLine + Exception.StackTrace;
                Exception = Exception.InnerException;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (LORRIRIA.Properties.Settings.Default.AutomaticErrorSend && !HasSentException)
            {
                ProgressDialog pd = new ProgressDialog(Properties.Resources.CheckingForASolutionEllipsis, true);
                pd.SupportsCancellation = true;
                pd.CancelText = Properties.Resources.Cancel;
                pd.Title = string.Empty;
                pd.IsIndeterminate = true;

                // BGErrorSend runs on the dialog's worker thread, and the returned result is not
                // used.
                bool? result = pd.RunWorkerThreadShowDialog(new DoWorkEventHandler(BGErrorSend));
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BGErrorSend(object o, DoWorkEventArgs e)
        {
            // Waits two seconds, then sends unless e.Cancel is set.
            System.Threading.Thread.Sleep(2000);
            if (!e.Cancel)
            {
                HTTPErrorReporter.SubmitErrorReport(SerializeException(_WindowException));
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
            try
            {
                // Any failure is swallowed, which leaves pnlDir hidden and the path empty.
                txtPath.Text = SerializeException(_WindowException, Path.GetTempPath());
                pnlDir.Visibility = Visibility.Visible;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns false only when serializing or writing throws. A missing directory still counts
        /// as success.
        /// </summary>
        public static bool TrySerializeException(Exception e)
        {
            try
            {
                SerializeException(e, Path.GetTempPath());
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static string SerializeException(Exception e)
        {
            ExceptionXElement exml = new ExceptionXElement(e);

            return "DC Information\n" + Helpers.BuildString + "\n" + exml.ToString() + "\n" + LORRIRIADiagnostics.GetDiagnosticsString();
        }

        public static string SerializeException(Exception e, string directoryName)
        {
            DirectoryInfo dir = new DirectoryInfo(directoryName);
            if (dir.Exists)
            {
                // The path is joined by plain concatenation, so directoryName must end with a
                // separator, as Path.GetTempPath does. An example name is
                // "user-DCINFO-<filetime>.xml".
                var filePath = dir.ToString() + Environment.UserName + "-DCINFO-"
                    + DateTime.Now.ToFileTime() + ".xml";
                File.WriteAllText(filePath, SerializeException(e));
                return filePath;
            }
            else
            {
                // When the directory does not exist, nothing is written.
                return string.Empty;
            }
        }

        private void SendErrorReport_Click(object sender, RoutedEventArgs e)
        {
            // This sends on the UI thread. Because SubmitErrorReport swallows failures, the
            // thank-you message appears even when the upload failed.
            HTTPErrorReporter.SubmitErrorReport(SerializeException(_WindowException));
            HasSentException = true;
            MessageBox.Show(LORRIRIA.Properties.Resources.ErrorReportSentThankYouForYourFeedback);
        }
    }
}
