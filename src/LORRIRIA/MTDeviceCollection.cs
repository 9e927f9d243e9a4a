using System.Collections.ObjectModel;
using VelleNix;

namespace LORRIRIA
{
    /// <summary>
    /// The devices the program knows: attached, or wireless and offline.
    /// </summary>
    public static class MTDeviceCollection
    {
        public static ObservableCollection<Device> Instance { get; } = new ObservableCollection<Device>();
    }
}
