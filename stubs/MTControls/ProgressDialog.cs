// Stand-in for the maker's MTControls library: ProgressDialog, which runs work on a background thread
// while showing its progress.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace MTControls
{
    /// <summary>
    /// A modal dialog that shows a message and a progress bar while a background worker runs.
    /// </summary>
    public class ProgressDialog : IconlessWindow
    {
        private readonly ProgressBar _progressBar = new ProgressBar { Height = 18, Minimum = 0, Maximum = 100, Margin = new Thickness(0, 8, 0, 0) };
        private readonly TextBlock _percentText = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center };
        private readonly TextBlock _statusText = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 4, 0, 0) };
        private readonly Button _cancelButton = new Button { MinWidth = 75, Margin = new Thickness(0, 8, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
        private BackgroundWorker _worker;
        private volatile bool _cancellationPending;

        /// <param name="message">Text shown above the progress bar.</param>
        /// <param name="showPercentage">Whether the reported percentage is shown as text.</param>
        public ProgressDialog(string message, bool showPercentage)
        {
            Width = 360;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _percentText.Visibility = showPercentage ? Visibility.Visible : Visibility.Collapsed;
            _cancelButton.Click += (s, e) =>
            {
                _cancellationPending = true;
                _worker?.CancelAsync();
            };
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(_statusText);
            panel.Children.Add(_progressBar);
            panel.Children.Add(_percentText);
            panel.Children.Add(_cancelButton);
            Content = panel;
            CancelText = "Cancel";
            SupportsCancellation = false;
        }

        public bool SupportsCancellation
        {
            get { return _cancelButton.Visibility == Visibility.Visible; }
            set { _cancelButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public string CancelText
        {
            get { return _cancelButton.Content as string; }
            set { _cancelButton.Content = value; }
        }

        public bool IsIndeterminate
        {
            get { return _progressBar.IsIndeterminate; }
            set { _progressBar.IsIndeterminate = value; }
        }

        /// <summary>
        /// While the work runs the window stays open; closing it asks for cancellation where that is supported.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (_worker != null && _worker.IsBusy)
            {
                e.Cancel = true;
                if (SupportsCancellation)
                {
                    _cancellationPending = true;
                    _worker.CancelAsync();
                }
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// Whether the user has asked to cancel since the work started or since the last reset.
        /// </summary>
        public bool CancellationPending
        {
            get { return _cancellationPending; }
        }

        public void ResetCancellationPending()
        {
            _cancellationPending = false;
        }

        /// <summary>
        /// Shows <paramref name="status"/> under the message; may be called from the worker thread.
        /// </summary>
        public void Report(string status)
        {
            Dispatcher.BeginInvoke(new Action(() => _statusText.Text = status));
        }

        /// <summary>
        /// The exception the work ended with, or null.
        /// </summary>
        public Exception Error { get; private set; }

        /// <summary>
        /// Runs <paramref name="work"/> on a background worker and shows the dialog until it ends.
        /// Returns true when the work completed without error or cancellation.
        /// </summary>
        public bool? RunWorkerThreadShowDialog(DoWorkEventHandler work, object argument = null)
        {
            _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = SupportsCancellation };
            _worker.DoWork += work;
            _worker.ProgressChanged += (s, e) =>
            {
                _progressBar.Value = e.ProgressPercentage;
                _percentText.Text = e.ProgressPercentage + "%";
            };
            _worker.RunWorkerCompleted += (s, e) =>
            {
                Error = e.Error;
                DialogResult = e.Error == null && !e.Cancelled;
            };
            Loaded += (s, e) => _worker.RunWorkerAsync(argument);
            return ShowDialog();
        }
    }
}
