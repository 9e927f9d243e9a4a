/*
 * Starts loggers compatible with a template device as they attach, for as long as the window is
 * open. The constructor hooks LoggerAttached on every acquirer and starts the template's own
 * logger if it is already attached. StartLogger begins an asynchronous start, and each completion
 * appends a timestamped line to the log list. Closing the window unhooks the acquirers.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LORRIRIA.Definitions;
using LORRIRIA.Properties;
using VelleNix;

namespace LORRIRIA
{
    /// <summary>
    /// Starts each logger that is connected while it is open, the template's own with its settings and the others
    /// with them when asked, and logs each start.
    /// </summary>
    public partial class BatchStartLogWindow : Window
    {
        private readonly ObservableCollection<string> log = new ObservableCollection<string>();
        private readonly Device template;
        private readonly bool writeSettings;
        private readonly bool isDelay;

        public BatchStartLogWindow(Device template, bool writeSettings, bool isDelay)
        {
            InitializeComponent();
            this.template = template;
            this.writeSettings = writeSettings;
            this.isDelay = isDelay;
            Title = Properties.Resources.BatchStartLog;
            lstLog.ItemsSource = log;

            foreach (var acquirer in MTDevices.Acquirers)
            {
                acquirer.LoggerAttached += StartLogger;
            }

            var selected = MTDevices.Acquirers.SelectMany(a => a.AttachedDevices).FirstOrDefault(d => d.SerialNumber == template.SerialNumber);
            if (selected != null)
            {
                StartLogger(selected);
            }
        }

        /// <summary>
        /// Starts a logger of the template's model, with the template's settings when asked.
        /// </summary>
        private void StartLogger(Device device)
        {
            // Incompatible loggers and loggers already running are skipped, so a running logger
            // that attaches again is not restarted.
            if (!template.IsCompatibleWithDevice(device) || device.IsRunning)
            {
                return;
            }

            // The handler is attached for each start and removed when the start completes, so each
            // start adds exactly one log line.
            device.StartCompleted += Logger_StartCompleted;
            // The template's own logger always gets the template's settings and the delay choice;
            // other loggers get them only when writeSettings is set, otherwise they start with
            // their own.
            if (writeSettings || device.SerialNumber == template.SerialNumber)
            {
                device.StartAsync(isDelay, template.Clone()); // each other logger keeps its own ID
            }
            else
            {
                device.StartAsync();
            }
        }

        private void Logger_StartCompleted(Device sender, AsyncCompletedEventArgs e)
        {
            sender.StartCompleted -= Logger_StartCompleted;
            string entry = e.Error == null
                ? string.Format(AuditTrailRes.StartedDeviceFormat, sender.SerialNumber, sender.ID)
                : string.Format(Properties.Resources.ErrorStartingFormat, sender.SerialNumber) + ": " + e.Error.Message;
            // The line is added through the window's dispatcher, so the bound log collection
            // changes on the window's thread.
            Dispatcher.BeginInvoke(new Action(() => log.Add(DateTime.Now.ToLongTimeString() + "  " + entry)));
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Unhooking stops loggers that attach after closing from being started, and frees the
            // window from the acquirers' events.
            foreach (var acquirer in MTDevices.Acquirers)
            {
                acquirer.LoggerAttached -= StartLogger;
            }
        }
    }
}
