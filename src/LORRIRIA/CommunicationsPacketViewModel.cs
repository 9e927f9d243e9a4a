/*
 * Collects the debug strings the SDK reports under a stream's name as timestamped packet lines.
 * One static subscription passes each string to every live instance, which are tracked by weak
 * references so the static list does not keep them alive. Each instance keeps only its own
 * stream's strings and adds lines on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using VelleNix;
using VelleNix.Communications;

namespace LORRIRIA
{
    /// <summary>
    /// The packets going over an interface's stream, as the device SDK reports them.
    /// </summary>
    public class CommunicationsPacketViewModel
    {
        private static readonly List<WeakReference> instances = new List<WeakReference>();

        private readonly ObservableCollection<string> packets = new ObservableCollection<string>();

        static CommunicationsPacketViewModel()
        {
            DebugOut.DebugStringOut += OnAnyDebugString;
        }

        public CommunicationsPacketViewModel(CommStream stream)
        {
            Stream = stream;
            lock (instances)
            {
                instances.Add(new WeakReference(this));
            }
        }

        private static void OnAnyDebugString(string category, string text)
        {
            List<CommunicationsPacketViewModel> live;
            lock (instances)
            {
                // The live instances are copied under the lock and called after it, so no handler
                // runs while the lock is held; dead entries are pruned on every string.
                live = instances.Select(a => a.Target).OfType<CommunicationsPacketViewModel>().ToList();
                instances.RemoveAll(a => !a.IsAlive);
            }

            foreach (var vm in live)
            {
                vm.OnDebugString(category, text);
            }
        }

        public CommStream Stream { get; private set; }

        public ObservableCollection<string> Packets
        {
            get { return packets; }
        }

        private void OnDebugString(string category, string text)
        {
            if (category != Stream.Name)
            {
                return;
            }

            // For example, text "TX 01\r\n" at 14:03:07.250 becomes "14:03:07.250 TX 01".
            string packet = DateTime.Now.ToString("HH:mm:ss.fff ") + text.TrimEnd('\r', '\n');
            var dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;
            // With no application dispatcher, or when already on its thread, the line is added
            // directly; otherwise it is queued without waiting.
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                packets.Add(packet);
            }
            else
            {
                dispatcher.BeginInvoke(new Action(() => packets.Add(packet)));
            }
        }
    }
}
