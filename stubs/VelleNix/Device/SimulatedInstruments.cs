// Stand-in for the maker's VelleNix device SDK: simulated loggers with a display, a pressure sensor, a CO2 sensor and a passivating battery.
using System;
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
    /// readings are linearised by the coefficients written to it.
    /// </summary>
    [Serializable]
    public class SimulatedPressureLogger : PR140
    {
        private readonly double phase;

        public SimulatedPressureLogger(string serialNumber, string id, double readingRateSeconds)
        {
            phase = SimulatedLogger.SetUp(this, serialNumber, id, "Simulated Pressure", readingRateSeconds);
            Channels.Add(new ChannelAnalog("Pressure", PSIA.Instance));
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
            Channels.Add(new ChannelAnalog("CO2", PartsPerMillion.Instance));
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
        }

        protected override ReadingValue Sample(DateTime time)
        {
            return SimulatedLogger.Sample(this, time, phase);
        }
    }
}
