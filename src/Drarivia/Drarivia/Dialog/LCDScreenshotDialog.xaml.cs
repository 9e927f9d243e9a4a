using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for LCDScreenshotDialog.xaml
    /// </summary>
    public partial class LCDScreenshotDialog : Window
    {
        #region Variables

        /// <summary>
        /// Null when the device passed in is not a Device_2000Series, because of the as cast in the
        /// constructor. Every use below dereferences it.
        /// </summary>
        VelleNix.Device_2000Series currentDevice;

        Timer timer;

        int defaultHeight = 212;
        int defaultWidth = 404;

        /// <summary>
        /// In seconds. It is multiplied by 1000 for the Timer, so 5 becomes 5000 ms.
        /// </summary>
        int refreshTime = 5;

        /// <summary>
        /// Needed because GetHbitmap creates a GDI bitmap the garbage collector does not release.
        /// Each handle must be freed with DeleteObject.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        
        #endregion Variables

        #region Constructor

        /// <summary>
        /// Constructor for the ScreenshotDialog Class
        /// </summary>
        /// <param name="device">The Device of which to capture the LCD image</param>
        public LCDScreenshotDialog(VelleNix.Device device)
        {
            InitializeComponent();
            // The as cast yields null for any other device type. LoadImage then fails on the first
            // call, so callers must pass a Device_2000Series.
            currentDevice = device as VelleNix.Device_2000Series;
            LoadImage();
        }

        #endregion Constructor

        #region Event Methods

        /// <summary>
        /// Click event for the Capture button
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        private void capScreen_Click(object sender, RoutedEventArgs e)
        {
            LoadImage();
        }

        /// <summary>
        /// Copies the current screenshot to the clipboard
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetImage(imgScreenshot.Source as BitmapSource);
        }

        /// <summary>
        /// Updates the LCD image
        /// </summary>
        private void LoadImage()
        {
            System.Drawing.Bitmap bm = currentDevice.GetDisplayImage();
            if (bm == null)
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.UnableToGenerateDisplay);
                return;
            }
            IntPtr hBitmap = bm.GetHbitmap();
            try
            {
                // refreshCallback runs on a thread-pool thread, so the Image must be set through
                // the Dispatcher. Invoke blocks until the source is built, so the handle is
                // deleted only after use.
                this.Dispatcher.Invoke(new Action(() => { imgScreenshot.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()); }));
            }
            finally
            {
                DeleteObject(hBitmap);
                bm.Dispose();
            }
        }

        /// <summary>
        /// Handles anytime a UI button is pressed
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        private void btnUI_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag must hold an LCDButton value. Any other type fails on unboxing.
            currentDevice.SendUICommand((byte)(LCDButton)(((Button)sender).Tag));
            LoadImage();
        }

        /// <summary>
        /// Shows the image at it's native resolution
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        private void btn11_Click(object sender, RoutedEventArgs e)
        {
            double tempDim;
            SizeToContent = SizeToContent.WidthAndHeight;
            imgScreenshot.Width = border.Width = (tempDim = imgScreenshot.Source.Width);
            imgScreenshot.Height = border.Height = (tempDim = imgScreenshot.Source.Height);
        }

        /// <summary>
        /// Restores the image to the original size
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        private void btnRestore_Click(object sender, RoutedEventArgs e)
        {
            double tempDim;
            SizeToContent = SizeToContent.WidthAndHeight;
            imgScreenshot.Width = border.Width = (tempDim = defaultWidth);
            imgScreenshot.Height = border.Height = (tempDim = defaultHeight);
        }

        /// <summary>
        /// Handles the size changed event
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!this.IsLoaded)
            {
                return;
            }

            // The zoom is the larger of the height and width ratios to the minimum size. For
            // example, 800x300 over 400x200 gives max(1.5, 2) = 2, so the image becomes 808x424.
            // MinWidth and MinHeight must be non-zero.
            double zoomLevel = Math.Max(e.NewSize.Height / this.MinHeight, e.NewSize.Width / this.MinWidth);

            imgScreenshot.Width = border.Width = defaultWidth * zoomLevel;
            imgScreenshot.Height = border.Height = defaultHeight * zoomLevel;
        }

        /// <summary>
        /// Handles the click event for the Enable Auto Refresh Checkbox
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        private void cbAutoRefresh_Click(object sender, RoutedEventArgs e)
        {
            // While the Checkbox is checked, create a loop
            if (cbAutoRefresh.IsChecked.Value)
            {
                // A repeated check while running keeps the existing timer instead of starting a
                // second one.
                if (timer != null)
                    return;

                btnCapture.IsEnabled = false;
                // A one-shot timer with period Infinite. Each callback re-arms it, so a changed
                // refreshTime takes effect from the next tick.
                timer = new Timer(refreshCallback, null, refreshTime * 1000, Timeout.Infinite);
            }
            else
            {
                if (timer != null)
                {
                    // Change first stops further scheduled callbacks. Nulling the field tells a
                    // callback already queued to stop.
                    timer.Change(Timeout.Infinite, Timeout.Infinite);
                    timer.Dispose();
                    timer = null;

                    btnCapture.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Reschedules the timer and refreshes the LCD image
        /// </summary>
        /// <param name="sender">The timer state</param>
        private void refreshCallback(object sender)
        {
            // Read into a local because the UI thread may null the field at any moment.
            // ObjectDisposedException covers a Dispose landing between this read and Change.
            Timer t = timer;
            if (t == null)
                return;
            try
            {
                t.Change(refreshTime * 1000, Timeout.Infinite);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            LoadImage();
        }

        /// <summary>
        /// Stores the refresh interval, in seconds, entered by the user
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        private void refreshTime_ValueChanged(object sender, EventArgs e)
        {
            // Whole seconds. A value of 0 makes each tick re-arm with no delay.
            refreshTime = (int)txtRefreshTime.Value;
        }

        #endregion Methods

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Base method
            base.OnClosing(e);

            // Stops the timer so no callback tries to load an image into a closed window.
            if (timer != null)
            {
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                timer.Dispose();
                timer = null;
            }
        }
    }
}
