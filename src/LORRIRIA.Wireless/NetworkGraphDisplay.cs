using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using LORRIRIA.Reports.Graph;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Units;

namespace LORRIRIA.Wireless
{
    /// <summary>
    /// Shows a wireless coordinator's network as a tree (the coordinator, then its loggers with their address and
    /// signal strength) and records each logger's signal strength in a dataset that <see cref="Graph"/> plots.
    /// </summary>
    public class NetworkGraphDisplay : UserControl
    {
        private readonly MiWiManager manager;
        private readonly List<MiWiDevice> loggers;
        private readonly Dataset signals;
        private readonly TreeViewItem root;

        public NetworkGraphDisplay(MiWiManager manager)
        {
            this.manager = manager;
            loggers = manager.AttachedDevices.OfType<MiWiDevice>().ToList();

            var network = new Device();
            network.SetName(manager.Name);
            foreach (var logger in loggers)
            {
                network.Channels.Add(new ChannelAnalog(logger.DisplayName, None.Instance));
            }
            signals = new Dataset(network, new Device.ReadingRateInfo(5), true);
            Graph = new MTGraph();
            Graph.Children.AddMany(loggers.Select((l, i) => new RSSIViewState(signals, i)));

            root = new TreeViewItem { Header = manager.Name + " " + manager.MyAddress.ToLongString(), IsExpanded = true };
            Content = new TreeView { Items = { root } };

            var timer = new DispatcherTimer { Interval = signals.ReadingRate.Interval };
            timer.Tick += (s, e) =>
            {
                if (MainWindow.OpenReports.Contains(Graph))
                    Refresh();
                else
                    timer.Stop();
            };
            Refresh();
            timer.Start();
        }

        /// <summary>
        /// The graph of the loggers' signal strength over time.
        /// </summary>
        public MTGraph Graph { get; private set; }

        private void Refresh()
        {
            root.Items.Clear();
            foreach (var logger in manager.AttachedDevices.OfType<MiWiDevice>())
            {
                root.Items.Add(string.Format("{0}  {1:X4}  RSSI {2}", logger.DisplayName, logger.MyAddress.ShortAddress, logger.WirelessStatus.RSSI));
            }
            signals.AddReading(new Device.ReadingValue(DateTime.Now, loggers.Select(l => (double)l.WirelessStatus.RSSI).ToArray()));
            Graph.Modified = false; // the signal graph is not saved (Save is off for it), so closing it asks nothing
        }
    }
}
