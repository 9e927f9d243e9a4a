// Stand-in for the maker's VelleNix device SDK: a temperature/humidity logger simulated in software.
using System;
using VelleNix.Communications;
using VelleNix.Units;

namespace VelleNix
{
    /// <summary>
    /// A temperature and humidity logger whose sensors follow smooth daily curves, so what it
    /// logs, downloads and reads in real time is a function of time.
    /// </summary>
    [Serializable]
    public class SimulatedLogger : Device
    {
        private readonly double phase;

        public SimulatedLogger(string serialNumber, string id, double readingRateSeconds)
        {
            SerialNumber = serialNumber;
            ID = id;
            SetName("Simulated RHTemp");
            ReadingRate = new ReadingRateInfo(readingRateSeconds);
            ModelInformation = new ModelInformation.ModelData(DeviceModel.RHTx2001, 0, new ModelInformation.ModelRevision(1, 0));
            Features.RealTime.SupportsRealTime = true;
            Features.DeviceType = SpecialDeviceType.Humidity;
            Channels.Add(new ChannelAnalog("Temperature", TemperatureC.Instance));
            Channels.Add(new ChannelAnalog("Humidity", HumidityRH.Instance));
            phase = serialNumber.GetHashCode() % 360 * System.Math.PI / 180;
        }

        /// <summary>A sensor value through the channel's calibration (offset, gain).</summary>
        private double Calibrate(int channel, double value)
        {
            var calibration = Channels[channel].Calibration;
            return calibration[0] + calibration[1] * value;
        }

        /// <summary>Temperature (C) and relative humidity (%) at a time.</summary>
        protected override ReadingValue Sample(DateTime time)
        {
            double day = time.TimeOfDay.TotalHours / 24 * 2 * System.Math.PI + phase;
            double hour = time.TimeOfDay.TotalMinutes / 60 * 2 * System.Math.PI;
            double temperature = System.Math.Round(21 + 4 * System.Math.Sin(day) + 0.3 * System.Math.Sin(hour), 2);
            double humidity = System.Math.Round(50 - 12 * System.Math.Sin(day) + 1.5 * System.Math.Cos(hour), 1);
            return new ReadingValue(time, Calibrate(0, temperature), Calibrate(1, humidity));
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

        /// <summary>Detaches a logger, as when it is unplugged.</summary>
        public void Unplug(Device logger)
        {
            Detach(logger);
        }
    }
}
