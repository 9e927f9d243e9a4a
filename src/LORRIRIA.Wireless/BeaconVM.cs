using VelleNix;
using VelleNix.Communications.MiWi;
using MTCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LORRIRIA.Wireless.Classes;

namespace LORRIRIA.Wireless
{
    /// <summary>
    /// Class that represents a beacon VM
    /// </summary>
    sealed class BeaconVM : NotifyPropertyChangedBase
    {
        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="BeaconVM"/> class.
        /// </summary>
        /// <param name="beaconToModel">The beacon to model.</param>
        public BeaconVM(RFC1000Beacon beaconToModel)
        {
            Beacon = beaconToModel;

            // Fires after 1000 ms and then every 1000 ms on a thread-pool thread, so
            // TimeSinceLastTX notifications come from that thread.
            timer = new Timer(TimerCallback);
            timer.Change(1000, 1000);
        }

        #endregion Constructors 

        #region Fields (4) 

        /// <summary>
        /// Holds the beacon.
        /// </summary>
        RFC1000Beacon beacon;

        /// <summary>
        /// Holds the time period since the last transmission.
        /// </summary>
        TimeSpan sinceLastTX;

        /// <summary>
        /// Timer that refreshes the time since the last transmission.
        /// </summary>
        Timer timer;

        #endregion Fields 

        #region Properties (5) 

        /// <summary>
        /// Gets or sets the beacon.
        /// </summary>
        public RFC1000Beacon Beacon
        {
            get
            {
                return beacon;
            }
            private set
            {
                beacon = value;
            }
        }

        /// <summary>
        /// Gets the list of connected devices that aer in the same PAN as this beacon.
        /// </summary>
        public List<Device> ConnectedDevices
        {
            get
            {
                List<Device> list = new List<Device>();

                // Only MiWiDevice entries of OfflineDevices are scanned. A new list is built on
                // every read.
                foreach (MiWiDevice d in DeviceCollection.Instance.OfflineDevices.OfType<MiWiDevice>())
                {
                    // Masking keeps the high byte of the short address, e.g. 0x0203 and 0x02A1
                    // both give 0x0200 and match.
                    if ((d.MyAddress.ShortAddress & 0xFF00) == (Beacon.Address.ShortAddress & 0xFF00)) //Check same coordinator
                    {
                        if (d.MyAddress.PANID == Beacon.Address.PANID) //Check same network
                        {
                            list.Add(d);
                        }
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// Gets the time since the last transmission.
        /// </summary>
        public TimeSpan TimeSinceLastTX
        {
            get
            {
                return sinceLastTX;
            }
            set
            {
                // An unchanged value raises no notification, so the one-second tick is silent
                // until the value differs.
                if (value == sinceLastTX)
                {
                    return;
                }

                sinceLastTX = value;
                OnPropertyChanged(Lex.TimeSinceLastTX);
            }
        }

        #endregion Properties 

        #region Methods (3) 

        // Private Methods (1) 

        /// <summary>
        /// Method invoked on the elapse of the time.
        /// </summary>
        /// <param name="state"></param>
        private void TimerCallback(object state)
        {
            // The int cast drops any fractional part, e.g. 4.9 seconds becomes 4 seconds.
            TimeSinceLastTX = TimeSpan.FromSeconds((int)Beacon.SecondsSinceLastContact);
        }

        // Public Methods (2) 

        /// <summary>
        /// Updates the connected devices.
        /// </summary>
        public void UpdateConnectedDevices()
        {
            // ConnectedDevices has no stored value, so this makes bindings run the getter again
            // and rebuild the list.
            OnPropertyChanged("ConnectedDevices");
        }

        #endregion Methods 
    }
}
