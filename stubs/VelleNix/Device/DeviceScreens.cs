// Stand-in for the maker's VelleNix device SDK: the members the program's device screens and labels use.
using System;
using System.IO;
using System.Linq;
using VelleNix.Configuration;

namespace VelleNix
{
    public partial class Device
    {
        private const byte SettingsMark = 0x4C; // settings written before they carried each channel's kind
        private const byte SettingsKindsMark = 0x4D;

        /// <summary>What the logger is, as its private label describes it.</summary>
        public string Description { get; private set; }

        public void SetDescription(string description)
        {
            Description = description;
        }

        public void ClearPassword()
        {
            Password = new PasswordConfigParameter();
            if (origin != null) // the Start dialog's copy: the logger takes it, as it takes a reset
                origin.ClearPassword();
        }

        public void WritePassword(string password)
        {
            Password = new PasswordConfigParameter { Password = password };
            if (origin != null)
                origin.WritePassword(password);
        }

        /// <summary>The logging settings as written to the logger.</summary>
        internal byte[] EncodeSettings()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(SettingsKindsMark);
            writer.Write(ReadingRate.Seconds);
            writer.Write(IsWrapEnabled);
            writer.Write(StopReading);
            writer.Write(IsPushbuttonEnabled);
            writer.Write(EngineeringUnitStatus.Enabled);
            writer.Write((byte)Channels.Count);
            foreach (var channel in Channels)
            {
                writer.Write(channel.Name ?? string.Empty);
                writer.Write(channel.Enabled);
                writer.Write((int)channel.SensorUnit.Base);
            }
            return stream.ToArray();
        }

        /// <summary>Takes logging settings written by <see cref="EncodeSettings"/>; other bytes are ignored.</summary>
        private void DecodeSettings(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0 || (bytes[0] != SettingsMark && bytes[0] != SettingsKindsMark))
                return;
            var reader = new BinaryReader(new MemoryStream(bytes, 1, bytes.Length - 1));
            ReadingRate = new ReadingRateInfo(reader.ReadDouble());
            IsWrapEnabled = reader.ReadBoolean();
            StopReading = reader.ReadInt32();
            IsPushbuttonEnabled = reader.ReadBoolean();
            EngineeringUnitStatus.Enabled = reader.ReadBoolean();
            int count = reader.ReadByte();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                bool enabled = reader.ReadBoolean();
                var sensed = bytes[0] == SettingsKindsMark ? (Units.UnitBase?)reader.ReadInt32() : null;
                if (count == Channels.Count && (sensed == null || Channels[i].SensorUnit.Base == sensed)) // names of another kind of logger's channels are not taken
                {
                    Channels[i].Name = name;
                    Channels[i].Enabled = enabled;
                }
            }
        }
    }

    /// <summary>
    /// A shock logger that can record peaks only when it samples fast.
    /// </summary>
    public interface IShockRecordingModeDevice
    {
        Device.ReadingRateInfo PeakSampleRate { get; }
        ShockRecordingMode ShockRecordingMode { get; set; }
    }

    /// <summary>
    /// Logger models by the names the program compares a logger's model with.
    /// </summary>
    public static class ModelType
    {
        public const Device.DeviceModel IntelliFlex = Device.DeviceModel.IntelliFlex;
    }

    /// <summary>
    /// A CO2 logger whose sensor is zeroed against fresh air or nitrogen.
    /// </summary>
    public interface ICO2
    {
        void TriggerFreshAirCalibration();
        void TriggerNitrogenCalibration();
    }
}
