// Stand-in for the maker's VelleNix device SDK: a logger's download in the background.
using System;
using System.ComponentModel;

namespace VelleNix
{
    /// <summary>
    /// What a background operation ended with.
    /// </summary>
    public class BackgroundWorkerResult
    {
        public BackgroundWorkerResult(object result, Exception error)
        {
            Result = result;
            Error = error;
        }

        public object Result { get; private set; }
        public Exception Error { get; private set; }
    }

    /// <summary>
    /// Downloads one logger in the background and keeps the outcome for the caller to collect.
    /// </summary>
    public class DeviceDownloadWorker : BackgroundWorker
    {
        private readonly Device device;

        internal DeviceDownloadWorker(Device device)
        {
            this.device = device;
            WorkerSupportsCancellation = true;
        }

        /// <summary>The download work, each handler once however often it is added (the program adds it at every download).</summary>
        public new event DoWorkEventHandler DoWork
        {
            // A handler added again still runs once here, unlike BackgroundWorker.DoWork, which
            // runs it once for each time it was added.
            add { base.DoWork -= value; base.DoWork += value; }
            remove { base.DoWork -= value; }
        }

        private BackgroundWorkerResult result = new BackgroundWorkerResult(null, null);

        /// <summary>The outcome of the last download, handed over once (nothing and no error before the first and after it was collected); set before the worker stops being busy.</summary>
        public BackgroundWorkerResult GetResult
        {
            get
            {
                var last = result;
                result = new BackgroundWorkerResult(null, null);
                return last;
            }
        }

        public void DownloadWirelessDeviceInBackground(object sender, DoWorkEventArgs e)
        {
            try
            {
                var dataset = device.Download();
                result = new BackgroundWorkerResult(dataset, null);
                e.Result = dataset;
            }
            catch (Exception ex)
            {
                result = new BackgroundWorkerResult(null, ex);
                throw;
            }
        }
    }

    public partial class Device
    {
        [NonSerialized] private DeviceDownloadWorker downloadWorker;

        public DeviceDownloadWorker DownloadDataBackgroundWorker
        {
            get { return downloadWorker ?? (downloadWorker = new DeviceDownloadWorker(this)); }
        }
    }
}
