using System;
using System.Collections.ObjectModel;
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
        private readonly ObservableCollection<string> packets = new ObservableCollection<string>();

        public CommunicationsPacketViewModel(CommStream stream)
        {
            Stream = stream;
            DebugOut.DebugStringOut += OnDebugString;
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

            string packet = DateTime.Now.ToString("HH:mm:ss.fff ") + text.TrimEnd('\r', '\n');
            var dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;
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
