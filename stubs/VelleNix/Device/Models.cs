// Stand-in for the maker's VelleNix device SDK: logger families with features of their own.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VelleNix.Channels;

namespace VelleNix
{
    /// <summary>
    /// A logger with a display and buttons.
    /// </summary>
    [Serializable]
    public class Device_2000Series : Device
    {
        private int page;

        public Device_2000Series()
        {
            Features.HasDisplay = true;
        }

        /// <summary>Presses a button on the logger: each press shows the next channel.</summary>
        public void SendUICommand(byte button)
        {
            page = Channels.Count == 0 ? 0 : (page + 1) % Channels.Count;
        }

        /// <summary>A picture of the display: the shown channel's present value (its last logged one when nothing is behind the device).</summary>
        public Bitmap GetDisplayImage()
        {
            var bitmap = new Bitmap(128, 64);
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericMonospace, 10))
            {
                g.Clear(Color.White);
                var last = Sample(DateTime.Now) ?? Logged().LastOrDefault();
                string text = Channels.Count == 0 ? SerialNumber : Channels[page] + Environment.NewLine + (last == null ? "---" : last.ChannelValues[page].Value + " " + Channels[page].SensorUnit.Label);
                g.DrawString(text, font, Brushes.Black, 2, 2);
            }
            return bitmap;
        }
    }

    /// <summary>
    /// A logger that runs a battery passivation test.
    /// </summary>
    [Serializable]
    public class Device_1000R : Device
    {
        private DateTime lastLoad = DateTime.Now.AddDays(-30); // a month resting on the shelf

        public Device_1000R()
        {
            Features.CanPerformBatteryPassivationTest = true;
        }

        /// <summary>When the last passivation test ran.</summary>
        public DateTime LastPassivationTest { get; private set; }

        /// <summary>
        /// Loads the lithium battery in pulses until its voltage under load recovers from the passivation
        /// it built up while resting (deeper the longer it rested), reporting each pulse as progress;
        /// the battery life at the recovered voltage goes to the power status.
        /// </summary>
        public void PassivationTest()
        {
            const double nominal = 3.6, empty = 3.0;
            double drop = System.Math.Min(0.5, 0.1 * System.Math.Log(1 + (DateTime.UtcNow - lastLoad.ToUniversalTime()).TotalHours));
            double voltage = nominal - drop;
            IsBusy = true;
            try
            {
                for (int pulse = 1; pulse <= 10 && voltage < nominal - 0.01; pulse++)
                {
                    System.Threading.Thread.Sleep(200);
                    voltage = nominal - drop * System.Math.Exp(-pulse / 2.0);
                    RaiseProgressChanged(pulse * 10);
                }
            }
            finally
            {
                lastLoad = LastPassivationTest = DateTime.Now;
                Features.HasPowerStatus = true;
                PowerStatus = new Configuration.PowerStatusInfo { BatteryLife = (int)System.Math.Round(100 * (voltage - empty) / (nominal - empty)) };
                IsBusy = false;
                RaiseProgressChanged(100);
            }
        }

        public void PerformBatteryPassivationTest()
        {
            PassivationTest();
        }
    }

    [Serializable]
    public class CTL2000 : Device_2000Series
    {
    }

    /// <summary>
    /// A pressure logger whose sensor is linearised by coefficients kept in the logger.
    /// </summary>
    [Serializable]
    public class PR140 : Device
    {
        private double[] written = new double[0];

        public PR140()
        {
            LinearisationCoefficients = new Configuration.Pressure140LinearisationConfigParameter.LinearisationCoefficients { 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        }

        public Configuration.Pressure140LinearisationConfigParameter.LinearisationCoefficients LinearisationCoefficients { get; private set; }

        /// <summary>Writes the coefficients to the logger (after a reset when asked).</summary>
        public void WriteLinearisationCoefficients(bool reset)
        {
            if (reset)
                Reset();
            written = LinearisationCoefficients.ToArray();
        }

        /// <summary>A raw pressure reading linearised by the written coefficients (a polynomial).</summary>
        public double Linearise(double raw)
        {
            return written.Select((c, i) => c * System.Math.Pow(raw, i)).Sum();
        }
    }

    /// <summary>
    /// A pressure transducer logger whose trigger settings move in steps of its resolution.
    /// </summary>
    [Serializable]
    public class PRTrans1000 : Device
    {
        public double RoundTriggerSetting(double value)
        {
            var channel = Channels.FirstOrDefault();
            return channel == null ? value : channel.Round(value);
        }
    }

    /// <summary>
    /// An eight-channel logger whose channels count pulses, measure frequency or read analog values.
    /// </summary>
    [Serializable]
    public class OctProAnalog : Device
    {
        public OctProAnalog()
        {
            for (int i = 1; i <= 8; i++)
                Channels.Add(new MultiModeChannel("Channel " + i));
        }

        public Version KernelVersion { get; set; }
    }
}
