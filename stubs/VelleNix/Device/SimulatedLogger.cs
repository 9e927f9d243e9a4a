// Stand-in for the maker's VelleNix device SDK: a temperature/humidity logger simulated in software.
using System;
using VelleNix.Communications;
using VelleNix.Units;

namespace VelleNix
{
    /// <summary>
    /// A temperature and humidity logger whose sensors follow smooth daily curves, so what it
    /// logs, downloads and reads in real time is a function of time. Its first channel has an engineering
    /// unit (at first the plain one: gain 1, offset 0), which the program shows its readings in when enabled.
    /// </summary>
    [Serializable]
    public class SimulatedLogger : Device
    {
        private readonly double phase;

        public SimulatedLogger(string serialNumber, string id, double readingRateSeconds)
        {
            phase = SetUp(this, serialNumber, id, readingRateSeconds);
            ModelInformation = new ModelInformation.ModelData(DeviceModel.RHTx2001, 0, new ModelInformation.ModelRevision(1, 0));
        }

        /// <summary>Makes a device a simulated temperature/humidity logger; returns the phase of its daily curve.</summary>
        internal static double SetUp(Device device, string serialNumber, string id, double readingRateSeconds)
        {
            double phase = SetUp(device, serialNumber, id, "Simulated RHTemp", readingRateSeconds);
            device.Features.DeviceType = SpecialDeviceType.Humidity;
            device.Features.HasEngineeringUnits = true;
            device.Channels.Add(new ChannelAnalog("Temperature", TemperatureC.Instance) { EngineeringUnit = new EngineeringUnit(UnitBase.Temperature), SensorRange = new Channels.ValueRange(-35, 80) });
            device.Channels.Add(new ChannelAnalog("Humidity", HumidityRH.Instance) { SensorRange = new Channels.ValueRange(0, 100) });
            return phase;
        }

        /// <summary>Gives a simulated logger its identity, reading rate and logging features, without channels; returns the phase of its daily curve.</summary>
        internal static double SetUp(Device device, string serialNumber, string id, string name, double readingRateSeconds)
        {
            device.SerialNumber = serialNumber;
            device.ID = id;
            device.SetName(name);
            device.ReadingRate = new ReadingRateInfo(readingRateSeconds);
            SetLoggingFeatures(device);
            device.Features.RealTime.SupportsRealTime = true;
            device.Features.PropertiesSupported = true;
            device.Features.HasBootloader = true;
            device.Features.RequiresCalibration = true;
            device.IsWrapEnabled = true;
            device.CalibrationDate = DateTime.Today;
            device.PowerStatus = new Configuration.PowerStatusInfo { BatteryLife = 100 };
            return serialNumber.GetHashCode() % 360 * System.Math.PI / 180;
        }

        /// <summary>The logging features every simulated logger has, which its settings (and a template of its model) carry.</summary>
        internal static void SetLoggingFeatures(Device device)
        {
            device.Features.HasWraparound = true;
            device.Features.HasStopDate = device.Features.CanStopOnReading = true;
        }

        protected override ReadingValue Sample(DateTime time)
        {
            return Sample(this, time, phase);
        }

        /// <summary>Temperature (C) and relative humidity (%) at a time, through each channel's calibration (offset, gain).</summary>
        internal static ReadingValue Sample(Device device, DateTime time, double phase)
        {
            double day = time.TimeOfDay.TotalHours / 24 * 2 * System.Math.PI + phase;
            double hour = time.TimeOfDay.TotalMinutes / 60 * 2 * System.Math.PI;
            double temperature = System.Math.Round(21 + 4 * System.Math.Sin(day) + 0.3 * System.Math.Sin(hour), 2);
            double humidity = System.Math.Round(50 - 12 * System.Math.Sin(day) + 1.5 * System.Math.Cos(hour), 1);
            var t = device.Channels[0].Calibration;
            var h = device.Channels[1].Calibration;
            return new ReadingValue(time, t[0] + t[1] * temperature, h[0] + h[1] * humidity);
        }
    }

    /// <summary>
    /// A simulated temperature and humidity logger on the wireless network, heard at a fixed signal strength.
    /// </summary>
    [Serializable]
    public class SimulatedWirelessLogger : Definitions.BoardWMiWiDevice
    {
        private readonly double phase;

        public SimulatedWirelessLogger(string serialNumber, string id, double readingRateSeconds, ushort shortAddress, byte rssi)
        {
            phase = SimulatedLogger.SetUp(this, serialNumber, id, readingRateSeconds);
            ModelInformation = new ModelInformation.ModelData(DeviceModel.RHTx2001, 0, new ModelInformation.ModelRevision(1, 0));
            MyEndPointAddress = MyAddress = new MiWiAddress(0x1234, shortAddress, 0x0004A30000000100UL + shortAddress);
            WirelessStatus.RSSI = rssi;
        }

        protected override ReadingValue Sample(DateTime time)
        {
            return SimulatedLogger.Sample(this, time, phase);
        }
    }
}

namespace VelleNix.Communications
{
    /// <summary>
    /// A USB interface with simulated loggers behind it.
    /// </summary>
    public class SimulatedProvider : DeviceProviderBase
    {
        private readonly Device[] loggers;

        public SimulatedProvider(params Device[] loggers)
            : base("Simulated USB", "VelleNix USB Stream", SearchInterfaces.USB)
        {
            this.loggers = loggers;
        }

        /// <summary>Attaches the simulated loggers.</summary>
        public override void Search()
        {
            foreach (var logger in loggers)
            {
                logger.Stream = new CommStream("SIM" + logger.SerialNumber, HardwareName);
                Attach(logger);
            }
        }
    }
}
