// Stand-in for the maker's VelleNix device SDK: simulated loggers with a display, a pressure sensor, a CO2 sensor, a passivating battery and a shock sensor.
using System;
using System.ComponentModel;
using VelleNix.Units;

namespace VelleNix
{
    /// <summary>
    /// A simulated temperature and humidity logger with a display, which shows its present readings.
    /// </summary>
    [Serializable]
    public class SimulatedDisplayLogger : Device_2000Series
    {
        private readonly double phase;

        public SimulatedDisplayLogger(string serialNumber, string id, double readingRateSeconds)
        {
            phase = SimulatedLogger.SetUp(this, serialNumber, id, readingRateSeconds);
            SetName("Simulated RHTemp Display");
            ModelInformation = new ModelInformation.ModelData(DeviceModel.RHTx2001, 0, new ModelInformation.ModelRevision(1, 0));
        }

        protected override ReadingValue Sample(DateTime time)
        {
            return SimulatedLogger.Sample(this, time, phase);
        }
    }

    /// <summary>
    /// A simulated barometric pressure logger: its sensor follows the weather's daily curve and its
    /// readings are linearised by the coefficients written to it. Its channel has an engineering unit.
    /// </summary>
    [Serializable]
    public class SimulatedPressureLogger : PR140
    {
        private readonly double phase;

        public SimulatedPressureLogger(string serialNumber, string id, double readingRateSeconds)
        {
            phase = SimulatedLogger.SetUp(this, serialNumber, id, "Simulated Pressure", readingRateSeconds);
            ModelInformation = new ModelInformation.ModelData(DeviceModel.PR140, 0, new ModelInformation.ModelRevision(1, 0));
            Features.HasEngineeringUnits = true;
            Channels.Add(new ChannelAnalog("Pressure", PSIA.Instance) { EngineeringUnit = new EngineeringUnit(UnitBase.PSIA), SensorRange = new Channels.ValueRange(0, 30) });
            WriteLinearisationCoefficients(false);
        }

        /// <summary>Pressure (PSIA) at a time, linearised, through the channel's calibration (offset, gain).</summary>
        protected override ReadingValue Sample(DateTime time)
        {
            double day = time.TimeOfDay.TotalHours / 24 * 2 * System.Math.PI + phase;
            double hour = time.TimeOfDay.TotalMinutes / 60 * 2 * System.Math.PI;
            double raw = 14.696 + 0.15 * System.Math.Sin(day) + 0.01 * System.Math.Sin(hour);
            var c = Channels[0].Calibration;
            return new ReadingValue(time, System.Math.Round(c[0] + c[1] * Linearise(raw), 3));
        }
    }

    /// <summary>
    /// A simulated CO2, temperature and humidity logger. Its CO2 sensor has a zero drift and a span error;
    /// zeroing it in fresh air or nitrogen sets the CO2 channel's offset so it reads that gas right.
    /// </summary>
    [Serializable]
    public class SimulatedCO2Logger : Device, ICO2
    {
        private const double FreshAir = 400;
        private const double Nitrogen = 0;
        private readonly double phase;

        public SimulatedCO2Logger(string serialNumber, string id, double readingRateSeconds)
        {
            phase = SimulatedLogger.SetUp(this, serialNumber, id, readingRateSeconds);
            SetName("Simulated CO2");
            ModelInformation = new ModelInformation.ModelData(DeviceModel.CO2, 0, new ModelInformation.ModelRevision(1, 0));
            Channels.Add(new ChannelAnalog("CO2", PartsPerMillion.Instance) { SensorRange = new Channels.ValueRange(0, 6000) });
        }

        /// <summary>What the CO2 sensor puts out in a gas of a concentration (ppm).</summary>
        private static double Sensor(double concentration)
        {
            return 45 + 1.06 * concentration;
        }

        /// <summary>Temperature, humidity and the room's CO2 (ppm, rising with the day's occupancy), through each channel's calibration.</summary>
        protected override ReadingValue Sample(DateTime time)
        {
            var climate = SimulatedLogger.Sample(this, time, phase);
            double day = time.TimeOfDay.TotalHours / 24 * 2 * System.Math.PI + phase;
            double room = 650 + 250 * System.Math.Sin(day) + 30 * System.Math.Sin(time.TimeOfDay.TotalMinutes / 60 * 2 * System.Math.PI);
            var c = Channels[2].Calibration;
            return new ReadingValue(time, climate.ChannelValues[0].Value, climate.ChannelValues[1].Value, System.Math.Round(c[0] + c[1] * Sensor(room)));
        }

        /// <summary>Zeroes the sensor against fresh air, which the logger now sits in.</summary>
        public void TriggerFreshAirCalibration()
        {
            Zero(FreshAir);
        }

        /// <summary>Zeroes the sensor against nitrogen, which the logger now sits in.</summary>
        public void TriggerNitrogenCalibration()
        {
            Zero(Nitrogen);
        }

        private void Zero(double concentration)
        {
            var c = Channels[2].Calibration;
            c[0] = concentration - c[1] * Sensor(concentration);
            WriteCalibration();
        }
    }

    /// <summary>
    /// A simulated temperature and humidity logger with a lithium battery that runs a passivation test.
    /// </summary>
    [Serializable]
    public class SimulatedPassivationLogger : Device_1000R
    {
        private readonly double phase;

        public SimulatedPassivationLogger(string serialNumber, string id, double readingRateSeconds)
        {
            phase = SimulatedLogger.SetUp(this, serialNumber, id, readingRateSeconds);
            SetName("Simulated RHTemp Battery");
            ModelInformation = new ModelInformation.ModelData(DeviceModel.RHTx2001, 0, new ModelInformation.ModelRevision(1, 0));
        }

        protected override ReadingValue Sample(DateTime time)
        {
            return SimulatedLogger.Sample(this, time, phase);
        }
    }

    /// <summary>
    /// A simulated shock logger with a three-axis accelerometer. Each reading is the peak acceleration on each
    /// axis over the interval up to it: a small vibration that swells and fades through the hour, and now and
    /// then a shock (about one an hour) of 2 to 12 g.
    /// </summary>
    [Serializable]
    public class SimulatedShockLogger : Device, IShockRecordingModeDevice, INotifyPropertyChanged
    {
        private const double ShockSlotSeconds = 600;
        private readonly double phase;
        private VelleNix.Configuration.ShockRecordingMode shockRecordingMode;

        public SimulatedShockLogger(string serialNumber, string id, double readingRateSeconds)
        {
            phase = SimulatedLogger.SetUp(this, serialNumber, id, "Simulated Shock", readingRateSeconds);
            ModelInformation = new ModelInformation.ModelData(DeviceModel.rc7, 0, new ModelInformation.ModelRevision(1, 0));
            Features.HasConfigurableShockRecordingMode = true;
            foreach (var axis in new[] { "X", "Y", "Z" })
            {
                Channels.Add(new ChannelAnalog(axis + " Axis", Gravities.Instance) { SensorRange = new Channels.ValueRange(-15, 15) });
            }
            PeakSampleRate = new ReadingRateInfo(1);
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The rate the accelerometer is sampled at for the peaks.</summary>
        public ReadingRateInfo PeakSampleRate { get; private set; }

        /// <summary>Whether shocks are recorded along with the peaks.</summary>
        public VelleNix.Configuration.ShockRecordingMode ShockRecordingMode
        {
            get { return shockRecordingMode; }
            set
            {
                shockRecordingMode = value;
                var handler = PropertyChanged;
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs("ShockRecordingMode"));
            }
        }

        protected override ReadingValue Sample(DateTime time)
        {
            return Sample(time, ReadingRate.Seconds);
        }

        /// <summary>Peak acceleration (g) on each axis over the interval between readings ending at a time, through each channel's calibration.</summary>
        protected override ReadingValue Sample(DateTime time, double seconds)
        {
            double end = time.Ticks / (double)TimeSpan.TicksPerSecond;
            double start = end - seconds;
            double hour = time.TimeOfDay.TotalMinutes / 60 * 2 * System.Math.PI + phase;
            var peaks = new double[3];
            for (int axis = 0; axis < 3; axis++)
            {
                peaks[axis] = 0.05 + 0.03 * System.Math.Sin(hour + axis * 2.1) + 0.01 * System.Math.Abs(System.Math.Sin(end * 0.7 + axis));
            }
            for (long slot = (long)System.Math.Floor(start / ShockSlotSeconds); slot <= (long)System.Math.Floor(end / ShockSlotSeconds); slot++)
            {
                ulong h = Hash(slot);
                double at = slot * ShockSlotSeconds + h / 6 % ShockSlotSeconds;
                if (h % 6 == 0 && at > start && at <= end)
                {
                    double magnitude = 2 + h / 3600 % 11;
                    for (int axis = 0; axis < 3; axis++)
                    {
                        peaks[axis] = System.Math.Max(peaks[axis], magnitude * (0.2 + 0.8 * (h >> (16 + 8 * axis) & 0xFF) / 255));
                    }
                }
            }
            var values = new double[3];
            for (int axis = 0; axis < 3; axis++)
            {
                var c = Channels[axis].Calibration;
                values[axis] = System.Math.Round(c[0] + c[1] * peaks[axis], 2);
            }
            return new ReadingValue(time, values);
        }

        /// <summary>A fixed pseudo-random number for a span of time, different for each logger.</summary>
        private ulong Hash(long slot)
        {
            ulong x = (ulong)slot * 0x9E3779B97F4A7C15UL + (ulong)(long)(phase * 1e6);
            x ^= x >> 31;
            x *= 0xBF58476D1CE4E5B9UL;
            x ^= x >> 29;
            return x;
        }
    }
}
