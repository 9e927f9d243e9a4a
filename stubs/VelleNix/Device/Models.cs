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

        /// <summary>A picture of the display: the shown channel's last value.</summary>
        public Bitmap GetDisplayImage()
        {
            var bitmap = new Bitmap(128, 64);
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericMonospace, 10))
            {
                g.Clear(Color.White);
                var last = Logged().LastOrDefault();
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
        public Device_1000R()
        {
            Features.CanPerformBatteryPassivationTest = true;
        }

        /// <summary>When the last passivation test ran.</summary>
        public DateTime LastPassivationTest { get; private set; }

        public void PassivationTest()
        {
            LastPassivationTest = DateTime.Now;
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
