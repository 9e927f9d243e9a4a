// Stand-in for the maker's VelleNix device SDK: wireless (MiWi) loggers.
using System;
using System.ComponentModel;
using VelleNix.Communications;
using VelleNix.Configuration;

namespace VelleNix
{
    public enum enumDeviceOnlineStatus
    {
        ONLINE,
        COMM,
        COMM_LOST,
        OFFLINE,
        Missing,
    }

    public static class WirelessAlarm
    {
        [Flags]
        public enum AlarmEvents
        {
            None = 0,
            Battery = 1,
            Internal = 2,
            Radio = 4,
            Range = 8,
        }
    }

    public class WirelessAlarmEventArgs : EventArgs
    {
        public WirelessAlarmEventArgs(bool triggered, WirelessAlarm.AlarmEvents events)
        {
            Triggered = triggered;
            Events = events;
        }

        public bool Triggered { get; private set; }
        public WirelessAlarm.AlarmEvents Events { get; private set; }
    }

    /// <summary>
    /// A logger reached over the wireless network.
    /// </summary>
    [Serializable]
    public class MiWiDevice : Device, INotifyPropertyChanged
    {
        private string login;
        private enumOwner owner = enumOwner.Mine;

        public MiWiDevice()
        {
            Features.IsWireless = true;
            WirelessStatus = new MiWiWirelessStatusConfigParameter { SlowUpdateInterval = 60 };
            MyEndPointAddress = MyAddress = new MiWiAddress(0x1234, 0x0001, 0x0004A30000000100);
            LastCommunication = DateTime.Now;
        }

        public enum enumOwner
        {
            Mine,
            OtherNetwork,
            Nobody,
        }

        [field: NonSerialized] public event PropertyChangedEventHandler PropertyChanged;
        [field: NonSerialized] public event EventHandler<WirelessAlarmEventArgs> AlarmEventTriggered;

        [NonSerialized] internal MiWiManager Coordinator;

        public ushort ProductId { get; set; }
        public MiWiAddress MyAddress { get; set; }
        public MiWiAddress MyEndPointAddress { get; set; }
        public DateTime LastCommunication { get; set; }
        public bool UpdatedConfiguration { get; set; }
        public ReadingRateInfo RealtimeRateInfo { get; set; }
        public MiWiWirelessStatusConfigParameter WirelessStatus
        {
            get { return (MiWiWirelessStatusConfigParameter)ConfigParameters[ConfigTypes.MiWiWirelessStatus]; }
            set { ConfigParameters[ConfigTypes.MiWiWirelessStatus] = value; }
        }

        /// <summary>Whether the logger belongs to this network's user.</summary>
        public bool IsMine
        {
            get { return owner == enumOwner.Mine; }
        }

        public enumDeviceOnlineStatus OnlineStatus
        {
            get { return COMConnected ? enumDeviceOnlineStatus.ONLINE : enumDeviceOnlineStatus.OFFLINE; }
        }

        public enumOwner BelongsTo
        {
            get { return owner; }
        }

        /// <summary>The user that claimed the logger.</summary>
        public string Login
        {
            get { return login; }
            set { login = value; OnPropertyChanged("Login"); }
        }

        public void Claim()
        {
            owner = enumOwner.Mine;
            OnPropertyChanged("BelongsTo");
        }

        public void Release()
        {
            owner = enumOwner.Nobody;
            OnPropertyChanged("BelongsTo");
        }

        /// <summary>Reads in real time until a date (none: until stopped), from now; the logged readings stay.</summary>
        public void StartRealtimeConnected(ReadingRateInfo rate, DateTime start, DateTime end)
        {
            RealtimeRateInfo = rate;
            RealtimeEnd = end;
            StartRealtime((int)System.Math.Max(1, rate.Seconds));
        }

        /// <summary>When the real-time reading asked for last ends.</summary>
        public DateTime RealtimeEnd { get; private set; }

        /// <summary>Tells the listeners that an alarm of the logger went on or off.</summary>
        public void RaiseAlarm(bool triggered, WirelessAlarm.AlarmEvents events)
        {
            var handler = AlarmEventTriggered;
            if (handler != null)
                handler(this, new WirelessAlarmEventArgs(triggered, events));
        }

        protected void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// A wireless logger known from earlier that is not reachable now.
    /// </summary>
    [Serializable]
    public class MiWiDeviceOffline : MiWiDevice
    {
    }
}

namespace VelleNix.Definitions
{
    /// <summary>
    /// A wireless logger on a board with a locator beeper.
    /// </summary>
    [Serializable]
    public class BoardWMiWiDevice : MiWiDevice
    {
        public BoardWMiWiDevice()
        {
            WirelessStatus = new MiWiBoardWWirelessStatusConfigParameter { SlowUpdateInterval = 60 };
        }

        /// <summary>Seconds left of the locator beep.</summary>
        public int BeepSeconds { get { return (int)System.Math.Max(0, (beepUntil - DateTime.Now).TotalSeconds); } }

        [NonSerialized] private DateTime beepUntil;

        public void Beep(int seconds)
        {
            beepUntil = DateTime.Now.AddSeconds(seconds);
        }

        /// <summary>Writes settings without blocking.</summary>
        public System.Threading.Tasks.Task WriteSettingsAsync(Device settings)
        {
            return System.Threading.Tasks.Task.Factory.StartNew(() => WriteSettings(settings));
        }
    }

    [Serializable]
    public class BoardWMiWiDeviceOffline : BoardWMiWiDevice
    {
        public Configuration.TriggerEdge TriggerEdge { get; set; }
    }

    /// <summary>
    /// The status flags a wireless logger reports.
    /// </summary>
    public class MiWiDeviceStatus
    {
        private static readonly string[] Flags = { "Running", "Low battery", "Alarm", "Memory full", "Sensor error", "Delayed start", "Clock error", "Wrapped" };

        public MiWiDeviceStatus(ushort productId, ushort flags)
        {
            ProductId = productId;
            Value = flags;
        }

        public ushort ProductId { get; private set; }
        public ushort Value { get; private set; }

        public string GetFlagsText()
        {
            var set = new System.Collections.Generic.List<string>();
            for (int i = 0; i < Flags.Length; i++)
                if ((Value & (1 << i)) != 0)
                    set.Add(Flags[i]);
            return string.Join(", ", set);
        }
    }
}
