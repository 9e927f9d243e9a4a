/*
 * Shows messages published through DebugOut in a rich text box and can also append them to a log
 * file. Grid_Initialized subscribes WriteString to DebugOut.DebugStringOut and puts a single
 * Paragraph inside the box's FlowDocument. The Loaded, Unloaded and dispatcher-shutdown handlers
 * attach or detach that subscription as the control enters or leaves the visual tree. WriteString
 * sends screen output through the dispatcher and writes the file on the calling thread. The
 * buttons copy the text as RTF, clear it, or do both in that order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.IO;
using Microsoft.Research.DynamicDataDisplay;

using VelleNix;

namespace LORRIRIA
{
    public partial class DebugMessages : UserControl
    {
        /// <summary>
        /// The trailing space separates the timestamp from the sender, and both the screen and file
        /// output use this format.
        /// </summary>
        private const string TimestampFormat = "yyyy-MM-dd HH:mm:ss.fff ";

        private bool _dumpToFile = false;
        /// <summary>
        /// Stays empty until the first write with dumping on, then is kept, so every later entry
        /// goes to the same file.
        /// </summary>
        private string dumpFileName;

        private FlowDocument Messages = new FlowDocument();
        /// <summary>
        /// Every message is appended to this one paragraph, so clearing its inlines empties the
        /// whole view.
        /// </summary>
        private Paragraph Pare = new Paragraph();
        private bool _logToScreen = true;

        public DebugMessages()
        {
            InitializeComponent();
        }

        private void Grid_Initialized(object sender, EventArgs e)
        {
            lstDebugStrings.ItemsSource = DebugOut.EnabledDebugStrings.Values;
            DebugOut.DebugStringOut += WriteString;

            Messages.Blocks.Add(Pare);
            rtbDebug.Document = Messages;

            DebugOut.WriteLine(DateTime.Now.Millisecond.ToString() + "\t" + "Opened the Debug window: building the queue");
            
            
            this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
            chk_LogToScreen.IsChecked = true;

            this.Unloaded += DebugMessages_Unloaded;
            this.Loaded += DebugMessages_Loaded;
        }

        private void DebugMessages_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing first means a repeated Loaded still leaves exactly one subscription,
            // because removing a handler that isn't attached does nothing.
            DebugOut.DebugStringOut -= WriteString;
            DebugOut.DebugStringOut += WriteString;
            this.Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
            this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
        }

        private void DebugMessages_Unloaded(object sender, RoutedEventArgs e)
        {
            DebugOut.DebugStringOut -= WriteString;
            this.Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
        }
        
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            DebugOut.WriteLine(DateTime.Now.Millisecond.ToString() + "\t" + "Closed the Debug window: dismantling the queue");
            DebugOut.DebugStringOut -= WriteString;

            this.Unloaded -= DebugMessages_Unloaded;
            this.Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
        }

        /// <summary>
        /// DebugOut calls this once for each message, from whatever thread raised it. Screen output
        /// is queued with BeginInvoke so the UI elements are changed on the dispatcher's thread.
        /// </summary>
        private void WriteString(string sender, string strOut)
        {
            if (_logToScreen)
            {
                this.Dispatcher.BeginInvoke(new Action(() => Device_DebugStringOut(sender, strOut)));
            }

            if (_dumpToFile)
            {
                // Any file error is swallowed, so a failed write does not stop screen output or
                // disturb the caller.
                try
                {
                    if (string.IsNullOrEmpty(dumpFileName))
                    {
                        var loggingFolder = Directory.CreateDirectory(System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), "VelleNixData\\DebugOut"));
                        // ToFileTime counts 100-nanosecond ticks, so the file name comes from the
                        // moment of the first write.
                        dumpFileName = System.IO.Path.Combine(loggingFolder.FullName, DateTime.Now.ToFileTime().ToString() + ".Log");
                    }

                    // strOut is written unchanged, including any line breaks it carries.
                    File.AppendAllText(dumpFileName, DateTime.Now.ToString(TimestampFormat) + (sender == String.Empty ? String.Empty : sender + ": ") + strOut);
                }
                catch (IOException) { }
                catch (ArgumentException) { }
                catch (NotSupportedException) { }
                catch (System.Security.SecurityException) { }
                catch (UnauthorizedAccessException) { }
            }
        }

        private void Device_DebugStringOut(string sender, string strOut)
        {
            SolidColorBrush debugBrush;
            // The hue comes from a hash of the sender, so each sender keeps the same colour within
            // the process. For example, a hash fraction of 0.25 gives a hue of 90.
            if (!String.IsNullOrEmpty(sender))
                debugBrush = new SolidColorBrush(new HsbColor(TextToHash(sender) * 360, .6, .5).ToArgbColor());
            else
                debugBrush = new SolidColorBrush(Colors.Gray);

            Bold senderRun = new Bold(new Run(DateTime.Now.ToString(TimestampFormat) + (sender == String.Empty ? String.Empty : sender + ": ")));
            senderRun.Foreground = debugBrush;

            // Line breaks become spaces so each message takes exactly one line, ended by the
            // LineBreak added below.
            Run strOutRun = new Run(strOut.Replace('\r', ' ').Replace('\n', ' '));
            strOutRun.Foreground = debugBrush;

            Pare.Inlines.Add(senderRun);
            Pare.Inlines.Add(strOutRun);
            Pare.Inlines.Add(new LineBreak());

            // Moving the caret and then scrolling keeps the newest message in view.
            rtbDebug.CaretPosition = rtbDebug.Document.ContentEnd;
            rtbDebug.ScrollToEnd();
        }
        
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            TextRange textRange = new TextRange(rtbDebug.Document.ContentStart, rtbDebug.Document.ContentEnd);
            MemoryStream stream = new MemoryStream();
            textRange.Save(stream, DataFormats.Rtf);

            Clipboard.SetText(System.Text.Encoding.Default.GetString(stream.ToArray()), TextDataFormat.Rtf);
        }
        
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Pare.Inlines.Clear();
        }

        /// <summary>
        /// Casting to uint moves negative hashes into the upper half, and dividing by uint.MaxValue
        /// gives a value from 0 to 1. For example, -1 becomes 4294967295, which gives 1.0.
        /// </summary>
        private double TextToHash(string text)
        {
            return (uint)text.GetHashCode() / (double)uint.MaxValue;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // An indeterminate (null) state counts as off.
            _dumpToFile = chk_SaveSettings.IsChecked ?? false;
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // The copy must run before the clear, or the clipboard would receive an empty
            // document.
            this.Button_Click_1(sender, e);
            this.Button_Click(sender, e);
        }

        private void chkLogToScreen_Checked(object sender, RoutedEventArgs e)
        {
            _logToScreen = chk_LogToScreen.IsChecked ?? false;
        }
    }
}
