/*
 * Keeps one shared list of connected devices merged from every acquirer. The static constructor
 * fills it with each acquirer's attached devices and subscribes to their changes. The handler then
 * removes devices that left and adds newly attached ones that are not already listed.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using VelleNix;
using LORRIRIA.Definitions;

namespace LORRIRIA
{
    /// <summary>
    /// The devices attached now through any of the program's device acquirers.
    /// </summary>
    public static class Comm
    {
        private static readonly ObservableCollection<Device> connectedDevices = new ObservableCollection<Device>();

        static Comm()
        {
            foreach (var acquirer in MTDevices.Acquirers)
            {
                acquirer.AttachedDevices.CollectionChanged += AttachedDevices_CollectionChanged;
                // ToList takes a copy first, so the loop does not enumerate a collection that can
                // change under it.
                foreach (var device in acquirer.AttachedDevices.ToList())
                {
                    connectedDevices.Add(device);
                }
            }
        }

        /// <summary>
        /// Gets the attached devices; it raises a change as each device attaches or goes away.
        /// </summary>
        public static ObservableCollection<Device> ConnectedDevices
        {
            get { return connectedDevices; }
        }

        private static void AttachedDevices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The lock keeps handlers raised at the same time by several acquirers from
            // interleaving their updates.
            lock (connectedDevices)
            {
                // OldItems or NewItems is null when a change has no such items, so null becomes an
                // empty sequence.
                foreach (var device in (e.OldItems ?? new Device[0]).OfType<Device>())
                {
                    connectedDevices.Remove(device);
                }
                // Removals run first, and a device already listed, for example through another
                // acquirer, is not added a second time.
                foreach (var device in (e.NewItems ?? new Device[0]).OfType<Device>().Where(d => !connectedDevices.Contains(d)))
                {
                    connectedDevices.Add(device);
                }
            }
        }
    }
}
