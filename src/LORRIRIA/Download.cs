using VelleNix;

namespace LORRIRIA
{
    /// <summary>
    /// Where a download started from code leaves the readings until the main window imports them.
    /// </summary>
    public enum DownloadLocation
    {
        TemporaryFile,
    }

    /// <summary>
    /// A download of a logger started from code; the main window imports the dataset when the logger reports it.
    /// </summary>
    public class Download
    {
        public Download(Device device, DownloadLocation location)
        {
            Device = device;
            Location = location;
        }

        public Device Device { get; private set; }

        public DownloadLocation Location { get; private set; }

        /// <summary>Whether the logger has just stopped, so it need not be stopped first.</summary>
        public bool DownloadAfterStop { get; set; }

        public void ExecuteCommand()
        {
            if (!DownloadAfterStop && Device.IsRunning)
                Device.Stop();
            Device.DownloadAsync();
        }
    }
}
