using System.Collections.ObjectModel;
using VelleNix;

namespace LORRIRIA
{
    /// <summary>
    /// The connections open now.
    /// </summary>
    public static class ActiveConnections
    {
        /// <summary>
        /// Gets the devices connected now.
        /// </summary>
        public static ObservableCollection<Device> Current
        {
            get { return Comm.ConnectedDevices; }
        }
    }
}
