using VelleNix;
using VelleNix.Channels;
using VelleNix.Communications.OctPro;
using VelleNix.Configuration;
using VelleNix.Units;
using LORRIRIA.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace LORRIRIA.Exporters
{
    public static class Mtb
    {
        private static string _lastError;

        internal static string LastError
        {
            get { return _lastError; }
            private set { _lastError = value; }
        }

        private const string BlockId = "MTT8";

        /// <summary>
        /// The valid file format version number for an Octo Pro Analog file
        /// </summary>
        private const byte S8FileVersion = 0;

        /// <summary>
        /// The minimum valid file format version number for an Mtb v20
        /// </summary>
        private const byte S20MinimumFileVersion = 1;

        /// <summary>
        /// The maximum valid file format version number for an Mtb file
        /// </summary>
        private const byte MaximumFileVersion = 2;

        /// <summary>
        /// The location of the version number in the block header
        /// </summary>
        private const Int32 FileVersionHeaderOffset = 6;

        /// <summary>
        /// The size of the mtb header before the variable data
        /// </summary>
        private const Int32 MinimumHeaderLength = 8;

        /// <summary>
        /// The number of channels supported by the S8
        /// </summary>
        private const Int32 S8ChannelCount = 8;

        /// <summary>
        /// The number of channels supported by the S20
        /// </summary>
        private const Int32 S20ChannelCount = 20;

        /// <summary>
        /// The identifying character of a record containing just converted measurement data
        /// </summary>
        private const char RecordIdConvertedOnly = 'D';

        /// <summary>
        /// The identifying character of a record containing converted and raw measurement data
        /// </summary>
        private const char RecordIdRaw = 'X';

        /// <summary>
        /// The location after the id/size flags where data begins in a record
        /// </summary>
        private const int RecordDataOffset = 6;

        /// <summary>
        /// The number of bytes used for the final CRC check in a record
        /// </summary>
        private const int CrcLength = 2;

        /// <summary>
        ///  Flags defined in MTB file format specification
        /// </summary>
        [Flags]
        private enum ChannelFlags : ushort
        {
            None = 0x0000,
            Active = 0x0001,
            HighAlarmEnabled = 0x0002,
            LowAlarmEnabled = 0x0004,
            UsesEngineeringUnit = 0x0008,
            AlarmOutputNormallyClosed = 0x0010
        }

        /// <summary>
        /// Types of channels defined in MTB file format specification
        /// </summary>
        private enum ChannelMode
        {
            Disabled = 0,
            Current20mA,
            Voltage100mV,
            Voltage10V,
            NTC12252,
            NTC210K,
            PT1002,
            PT1003,
            PT1004,
            TCTypeJ,
            TCTypeK,
            TCTypeT,
            TCTypeE,
            TCTypeR,
            TCTypeS,
            TCTypeN,
            TCTypeB,
            Frequency,
            Pulse,
            PulseEngineeringUnitS8,
            OccupiedS8,

            NTC4 = PulseEngineeringUnitS8,
            TCTypeC = OccupiedS8,
            Voltage50mV,
            Voltage1V,
            Voltage5V,
            Voltage20V,
            Voltage35V,
            PT5002,
            PT5003,
            PT5004,
            PT10002,
            PT10003,
            PT10004,
            Strain120Ohm3V6,
            Strain120Ohm5V,
            Strain350Ohm2V5,
            Strain350Ohm3V6,
            Strain350Ohm5V,
            Strain350Ohm10V,
            Strain1000Ohm2V5,
            Strain1000Ohm3V6,
            Strain1000Ohm5V,
            Strain1000Ohm10V,
            PulseEngineeringUnitS20,
            OccupiedS20,
            CanBus
        }

        /// <summary>
        /// Global file flags defined in MTB file format specification
        /// </summary>
        [Flags]
        private enum FileFlags : ushort
        {
            None = 0x0000,
            HasAmbient = 0x0001,
            HasRawData = 0x0002,
            HasTimeZone = 0x0004,
            FileTruncated = 0x0008,
            Clock24Hour = 0x0010,
            HasAmbientCalibration = 0x0020,
            UsesRtdForThermocouple = 0x0040,
            HasUtf8Text = 0x0080,
            HasCanBusData = 0x0100,
            HasCanBusChannels = 0x0200
        }

        /// <summary>
        ///  Indicates if a record has just converted data or converted
        ///  and raw data.
        /// </summary>
        private static class RecordId
        {
            public const char ConvertedOnly = 'D';
            public const char ConvertedAndRaw = 'X';
        }

        public static bool TryGetDataset(string filePath, out Dataset dataset)
        {
            dataset = null;

            using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                var dataBytes = new List<Byte>();
                var blockIdBytes = new Byte[4];
                var fileSizeBytes = new Byte[2];
                byte[] headerBytes;

                //verify that the block id is correct
                if (fileStream.Read(blockIdBytes, 0, blockIdBytes.Length) != blockIdBytes.Length ||
                    !String.Equals("MTT8", new String(blockIdBytes.Select(a => (Char)a).ToArray())))
                {
                    LastError = ExceptionsRes.UnrecognizedFileFormat;
                    return false;
                }
                //verify that the size given in the file header is valid
                var sizeBytesRead = fileStream.Read(fileSizeBytes, 0, fileSizeBytes.Length);
                var expectedHeaderLength = BitConverter.ToUInt16(fileSizeBytes, 0);
                if (sizeBytesRead != fileSizeBytes.Length || expectedHeaderLength < MinimumHeaderLength)
                {
                    LastError = ExceptionsRes.UnrecognizedFileFormat;
                    return false;
                }

                //initialize object containing header data information with size of header
                //and read in the rest of the file after fileVersion specified in header
                headerBytes = new byte[expectedHeaderLength];
                blockIdBytes.CopyTo(headerBytes, 0);
                fileSizeBytes.CopyTo(headerBytes, blockIdBytes.Length);

                if (fileStream.Read(headerBytes, (blockIdBytes.Length + fileSizeBytes.Length),
                    (expectedHeaderLength - (blockIdBytes.Length + fileSizeBytes.Length))) !=
                    expectedHeaderLength - (blockIdBytes.Length + fileSizeBytes.Length))
                {
                    LastError = ExceptionsRes.UnrecognizedFileFormat;
                    return false;
                }

                CRCGenerator crc = new CRCGenerator(CRCGenerator.CRCType.CCITTFalse16Bit);

                if (!crc.Test(headerBytes))
                {
                    LastError = ExceptionsRes.UnrecognizedFileFormat;
                    return false;
                }

                var fileVersion = headerBytes[FileVersionHeaderOffset];
                if (fileVersion < S8FileVersion || fileVersion > MaximumFileVersion)
                {
                    LastError = Resources.UnsupportedExcelVersionTitle;
                    return false;
                }

                var offsets = Hdr.Generate(fileVersion);

                //the header must be large enough to hold every field mapped for this file version
                if (headerBytes.Length < offsets.Crc + CrcLength)
                {
                    LastError = ExceptionsRes.UnrecognizedFileFormat;
                    return false;
                }

                FileFlags fileFlags = (FileFlags)BitConverter.ToUInt16(headerBytes, offsets.Flags);
                bool isUtc = (fileFlags & FileFlags.HasTimeZone) == FileFlags.HasTimeZone;

                //Make sure device file has raw data included
                if ((fileFlags & FileFlags.HasRawData) != FileFlags.HasRawData)
                {
                    LastError = ExceptionsRes.UnrecognizedFileFormat;
                    return false;
                }

                var device = GetDevice(headerBytes, offsets, isUtc);

                //Since there is not a constant value for the Ambient channels sensor unit in the config format, every time 
                // there is a new device the Ambient channel changes, so changing the sensor unit calibration
                if ((fileFlags & FileFlags.HasAmbient) == FileFlags.HasAmbient // logging data has ambient temperature
                     && (fileFlags & FileFlags.HasAmbientCalibration) == FileFlags.HasAmbientCalibration
                     && device.Channels.Count > S8ChannelCount) //ambient calibration is stored in file instead of a channel command
                {
                    //ambient temperature isn't a real channel in the usual sense, so it is always the last one in the file
                    //and doesn't behave like a normal channel in many regards
                    Channel ambientChannel = device.Channels[device.Channels.Count - 1];

                    //only the gain and offset calibration is stored, so unfortunately we cannot 
                    //translate the calibration to C from K, so it will retain (incorrect) K units
                    ambientChannel.Calibration[1] = BitConverter.ToDouble(headerBytes, offsets.AmbientCalibrationGain);
                    ambientChannel.Calibration[0] = BitConverter.ToDouble(headerBytes, offsets.AmbientCalibrationOffset);
                }

                var enabledChannelCount = device.Channels.Count(a => a.Enabled) +
                                           Convert.ToInt32((fileFlags & FileFlags.HasAmbient) == FileFlags.HasAmbient);
                var sessionTotalRecords = BitConverter.ToInt32(headerBytes, offsets.TotalRecords);
                var sessionTotalReadings = BitConverter.ToInt32(headerBytes, offsets.TotalReadings);
                var sessionTotalReadingValues = BitConverter.ToInt32(headerBytes, offsets.TotalReadingValues);

                var recordLength = fileVersion == 0 ? headerBytes[offsets.RecordLength] : BitConverter.ToUInt16(headerBytes, offsets.RecordLength);

                var readingsOffset = FileVersionHeaderOffset;
                if (fileVersion != 0)
                {
                    readingsOffset += 1;
                }

                //a record must at least hold its id/size fields and the trailing CRC
                if (recordLength < readingsOffset + CrcLength)
                {
                    LastError = ExcelRes.FileHasNoReadingsOrBadFormat;
                    return false;
                }

                //calculate the size of the reading data inside of records
                var recordReadingLength = ((recordLength - readingsOffset) - CrcLength) / 2;

                if (sessionTotalRecords == 0 || sessionTotalReadingValues == 0 || enabledChannelCount == 0)
                {
                    LastError = ExcelRes.FileHasNoReadings;
                    return false;
                }

                //the stated records must be present in the remainder of the file
                if (sessionTotalRecords < 0 || sessionTotalReadingValues < 0 ||
                    (long)sessionTotalRecords * recordLength > fileStream.Length - fileStream.Position)
                {
                    LastError = ExcelRes.FileHasNoReadingsOrBadFormat;
                    return false;
                }

                //if the file is truncated (battery drain, stop while logging) we derive the total readings based 
                //on the previously calculated reading values and structure of the file
                if ((fileFlags & FileFlags.FileTruncated) == FileFlags.FileTruncated)
                {
                    sessionTotalReadings = sessionTotalReadingValues / enabledChannelCount;
                }

                //load normalized readings data from all raw data records
                for (int record = 0; record < sessionTotalRecords; record++)
                {
                    var recordBytes = new Byte[recordLength];
                    var readings = new Byte[recordReadingLength];
                    if (fileStream.Read(recordBytes, 0, recordBytes.Length) != recordBytes.Length)
                    {
                        LastError = ExcelRes.FileHasNoReadingsOrBadFormat;
                        return false;
                    }

                    var recordSize = fileVersion == 0 ? recordBytes[1] : BitConverter.ToUInt16(recordBytes, 1);
                    if (recordBytes[0] != RecordIdRaw || recordSize != recordBytes.Length || !crc.Test(recordBytes))
                    {
                        LastError = ExcelRes.FileHasNoReadingsOrBadFormat;
                        return false;
                    }

                    Array.Copy(recordBytes, readingsOffset + recordReadingLength, readings, 0, readings.Length);
                    dataBytes.AddRange(readings);
                }

                int totalReadingsBytes = sessionTotalReadings * recordReadingLength;
                device.SetAddress(totalReadingsBytes);
                dataset = device.TranslateDataToReading(dataBytes.ToArray());
            }

            dataset.UpdateDownloadDate(DateTime.MinValue);

            return true;
        }

        /// <summary>
        ///  Get a valid device object containing metadata information.
        /// </summary>
        /// <param name="headerBytes">The file's bytes for the header containing metadata.</param>
        /// <param name="offsets">Where certain metadata fields are located in the header bytes.</param>
        /// <param name="treatTimesAsUtc">If times should be considered UTC or LocalTime.</param>
        /// <returns>A device object based on file metadata.</returns>
        private static Device GetDevice(byte[] headerBytes, Hdr offsets, bool treatTimesAsUtc)
        {
            OctProAnalog device = Device.CreateVirtualDevice(headerBytes[offsets.FileVersion] == 0 ? Device.DeviceModel.MiniMTA : Device.DeviceModel.OctPro) as OctProAnalog;

            var startTime = headerBytes.ToFileDateTimeFromLinuxEpoch(offsets.LoggingStartTime, treatTimesAsUtc).ToLocalTime();
            var stopTime = headerBytes.ToFileDateTimeFromLinuxEpoch(offsets.LoggingStopTime, treatTimesAsUtc).ToLocalTime();
            var serial = headerBytes.ToOctProSerialNumber(offsets.SerialNumber);
            var calibrationDate = headerBytes.ToFileDateTimeFromLinuxEpoch(offsets.FactoryCalibrationDate, treatTimesAsUtc).ToLocalTime().Date;

            var rate = BitConverter.ToUInt64(headerBytes, offsets.ReadingInterval) / 1000000.0;

            var firmware = headerBytes.ToVersion(offsets.AnalogFirmwareVersion, Endianness.Big);
            var hardware = headerBytes.ToVersion(offsets.AnalogHardwareVersion, Endianness.Big);
            var digitalHardware = headerBytes.ToVersion(offsets.DigitalHardwareVersion, Endianness.Big);
            var digitalApp = headerBytes.ToVersion(offsets.GuiVersion, Endianness.Big);
            var kernel = headerBytes.ToVersion(offsets.KernelVersion, Endianness.Big);

            var offset = treatTimesAsUtc ? TimeSpan.FromMinutes(BitConverter.ToInt16(headerBytes, offsets.UtcOffset)) : DateTimeOffset.Now.Offset;
            device.TimeZoneOffset = offset;

            device.StartDate = startTime;
            device.StopDate = stopTime;
            device.SerialNumber = serial;
            device.CalibrationDate = calibrationDate;
            device.ReadingRate = new Device.ReadingRateInfo(rate);
            device.ModelInformation.UpdateRevision(firmware);
            device.HardwareRevision = hardware;
            device.DigitalHardwareVersion = digitalHardware;
            device.DigitalSoftwareVersion = digitalApp;
            device.KernelVersion = kernel;
            for (int channelNumber = 0; channelNumber < device.Channels.Count; channelNumber++)
            {
                MultiModeChannel channel = device.Channels[channelNumber] as MultiModeChannel;

                Hdw channelOffsets = offsets.Channels[channelNumber];

                ChannelFlags chanFlags = (ChannelFlags)BitConverter.ToUInt16(headerBytes, channelOffsets.Flags);

                ChannelMode chanMode = (ChannelMode)headerBytes[channelOffsets.ChannelMode];
                ChannelMode offsetPulseModeS8 = device.ModelInformation.Model == Device.DeviceModel.MiniMTA ? ChannelMode.PulseEngineeringUnitS8 : ChannelMode.PulseEngineeringUnitS20;
                ChannelMode offsetOccupiedModeS8 = device.ModelInformation.Model == Device.DeviceModel.MiniMTA ? ChannelMode.OccupiedS8 : ChannelMode.OccupiedS20;

                channel.Mode =
                    chanMode == offsetPulseModeS8 ? VelleNix.Communications.OctPro.ChannelMode.Pulse :
                    chanMode == offsetOccupiedModeS8 ? VelleNix.Communications.OctPro.ChannelMode.Disabled : (VelleNix.Communications.OctPro.ChannelMode)chanMode;

                double gain, offsetVal;
                if (channel.Mode == VelleNix.Communications.OctPro.ChannelMode.Pulse || channel.Mode == VelleNix.Communications.OctPro.ChannelMode.Frequency)
                {
                    //same calibration values for frequency and pulse mode
                    gain = 1;
                    offsetVal = 0;
                }
                else
                {
                    gain = BitConverter.ToDouble(headerBytes, channelOffsets.CalibrationGain);
                    offsetVal = BitConverter.ToDouble(headerBytes, channelOffsets.CalibrationOffset);
                }
                channel.Calibration[1] = gain;
                channel.Calibration[0] = offsetVal;

                double highAlarmValue, lowAlarmValue;
                if (chanMode == ChannelMode.Pulse)
                {
                    lowAlarmValue = BitConverter.ToUInt32(headerBytes, channelOffsets.LowAlarmThreshold);
                    highAlarmValue = BitConverter.ToUInt32(headerBytes, channelOffsets.HighAlarmThreshold);
                }
                else
                {
                    lowAlarmValue = BitConverter.ToSingle(headerBytes, channelOffsets.LowAlarmThreshold).ToDoubleExact();
                    highAlarmValue = BitConverter.ToSingle(headerBytes, channelOffsets.HighAlarmThreshold).ToDoubleExact();
                }

                AlarmSettings alarmSettings = channel.AlarmSettings;

                if (((ushort)chanFlags & (ushort)ChannelFlags.HighAlarmEnabled) == (ushort)ChannelFlags.HighAlarmEnabled)
                {
                    alarmSettings.Status.IsHighAlarmEnabled = true;
                    alarmSettings.AlarmSetpoint.High = highAlarmValue;
                }

                if (((ushort)chanFlags & (ushort)ChannelFlags.LowAlarmEnabled) == (ushort)ChannelFlags.LowAlarmEnabled)
                {
                    alarmSettings.Status.IsLowAlarmEnabled = true;
                    alarmSettings.AlarmSetpoint.Low = lowAlarmValue;
                }

                if (((ushort)chanFlags & (ushort)ChannelFlags.UsesEngineeringUnit) == (ushort)ChannelFlags.UsesEngineeringUnit)
                {
                    var engineeringGain = BitConverter.ToSingle(headerBytes, channelOffsets.EngineeringUnitGain).ToDoubleExact();
                    if (engineeringGain == 0)
                    {
                        engineeringGain = 1;
                    }
                    var engineeringOffset = BitConverter.ToSingle(headerBytes, channelOffsets.EngineeringUnitOffset).ToDoubleExact();
                    string engineeringLongName = headerBytes.ToASCIIString(channelOffsets.EngineeringUnitLongName, 36);
                    string engineeringShortName = headerBytes.ToASCIIString(channelOffsets.EngineeringUnitShortName, 8);

                    if (((ushort)chanFlags & (ushort)ChannelFlags.LowAlarmEnabled) == (ushort)ChannelFlags.LowAlarmEnabled)
                    {
                        alarmSettings.AlarmSetpoint.Low = (alarmSettings.AlarmSetpoint.Low - engineeringOffset) / engineeringGain;
                    }

                    if (((ushort)chanFlags & (ushort)ChannelFlags.HighAlarmEnabled) == (ushort)ChannelFlags.HighAlarmEnabled)
                    {
                        alarmSettings.AlarmSetpoint.High = (alarmSettings.AlarmSetpoint.High - engineeringOffset) / engineeringGain;

                    }

                    channel.AlarmSettingsConfigParameter.UpdateBytes();
                    //update engineering units
                    var engUnit = new EngineeringUnit(channel.SensorUnit, false)
                    {
                        Gain = engineeringGain * channel.SensorUnit.Gain,
                        Offset = engineeringOffset,
                        Description = engineeringLongName,
                        Label = engineeringShortName,
                    };
                    channel.EngineeringUnit = engUnit;
                    channel.IsEngineeringUnitEnabled = true;
                    channel.EngineeringUnitConfigParameter.UpdateBytes();
                }
                channel.AlarmSettingsConfigParameter.UpdateBytes();

            }

            device.UpdateConfigurationParameters(device.Configuration);
            return device;
        }

        /// <summary>
        /// Contains the location of offset locations for each channel in an MTB file
        /// </summary>
        private sealed class Hdw
        {
            public Int32 Flags { get; private set; }
            public Int32 SensorType { get; private set; }
            public Int32 MeasurementType { get; private set; }
            public Int32 Unit { get; private set; }
            public Int32 ChannelMode { get; private set; }
            public Int32 CalibrationGain { get; private set; }
            public Int32 CalibrationOffset { get; private set; }
            public Int32 HighAlarmThreshold { get; private set; }
            public Int32 LowAlarmThreshold { get; private set; }
            public Int32 EngineeringUnitGain { get; private set; }
            public Int32 EngineeringUnitOffset { get; private set; }
            public Int32 MinimumReading { get; private set; }
            public Int32 MaximumReading { get; private set; }
            public Int32 AverageReading { get; private set; }
            public Int32 EngineeringUnitLongName { get; private set; }
            public Int32 EngineeringUnitShortName { get; private set; }
            public Int32 UserChannelName { get; private set; }

            public static Int32 Generate(Int32 start, byte fileVersion, out Hdw generated)
            {
                Int32 end = start;

                generated = new Hdw();
                generated.Flags = start;
                generated.SensorType = start + 2;
                generated.MeasurementType = start + 3;
                generated.Unit = start + 4;
                generated.ChannelMode = start + 5;
                generated.CalibrationGain = start + 8;
                generated.CalibrationOffset = start + 16;
                generated.HighAlarmThreshold = start + 24;
                generated.LowAlarmThreshold = start + 28;
                generated.EngineeringUnitGain = start + 32;
                generated.EngineeringUnitOffset = start + 36;
                generated.MinimumReading = start + 40;
                generated.MaximumReading = start + 44;
                if (fileVersion == S8FileVersion)
                {
                    generated.AverageReading = start + 48;
                    generated.EngineeringUnitLongName = start + 52;
                    generated.EngineeringUnitShortName = start + 88;
                    end = start + 96;
                }
                else
                {
                    int nameLength = fileVersion > 1 ? 16 : 36;

                    generated.AverageReading = start + 52;
                    generated.EngineeringUnitLongName = start + 56;
                    generated.EngineeringUnitShortName = generated.EngineeringUnitLongName + nameLength;
                    generated.UserChannelName = generated.EngineeringUnitShortName + 8;
                    end = generated.UserChannelName + nameLength;
                }
                return end;
            }
        }

        /// <summary>
        ///  Contains the structure of the file header, mapped
        ///  to byte locations in the header
        /// </summary>
        private sealed class Hdr
        {
            public Int32 BlockId { get; private set; }
            public Int32 Size { get; private set; }
            public Int32 FileVersion { get; private set; }
            public Int32 Flags { get; private set; }
            public Int32 AnalogFirmwareVersion { get; private set; }
            public Int32 AnalogHardwareVersion { get; private set; }
            public Int32 DigitalHardwareVersion { get; private set; }
            public Int32 FileCreationTime { get; private set; }
            public Int32 LoggingStartTime { get; private set; }
            public Int32 LoggingStopTime { get; private set; }
            public Int32 FactoryCalibrationDate { get; private set; }
            public Int32 ReadingInterval { get; private set; }
            public Int32 ChannelData { get; private set; }
            public ReadOnlyCollection<Hdw> Channels { get; private set; }
            public Int32 SerialNumber { get; private set; }
            public Int32 TotalRecords { get; private set; }
            public Int32 TotalReadings { get; private set; }
            public Int32 TotalReadingValues { get; private set; }
            public Int32 ActiveChannelCount { get; private set; }
            public Int32 ReadingIntervalId { get; private set; }
            public Int32 ReadingsPerRecord { get; private set; }
            public Int32 RecordLength { get; private set; }
            public Int32 GuiVersion { get; private set; }
            public Int32 KernelVersion { get; private set; }
            public Int32 FileName { get; private set; }
            public Int32 SessionName { get; private set; }
            public Int32 AmbientCalibrationGain { get; private set; }
            public Int32 AmbientCalibrationOffset { get; private set; }
            public Int32 UtcOffset { get; private set; }
            public Int32 Crc { get; private set; }

            /// <summary>
            ///  Given a file version, generate the offsets file metadata is at within
            ///  the file header for that file version.
            /// </summary>
            /// <param name="fileVersion">The version of the current file's header.</param>
            /// <returns>An object containing all the offsets.</returns>
            public static Hdr Generate(byte fileVersion)
            {
                int chans = fileVersion == S8FileVersion ? S8ChannelCount : S20ChannelCount;
                var generated = new Hdr();
                generated.BlockId = 0;
                generated.Size = 4;
                generated.FileVersion = 6;
                generated.Flags = 8;
                generated.AnalogFirmwareVersion = 10;
                generated.AnalogHardwareVersion = 12;
                generated.DigitalHardwareVersion = 14;
                generated.FileCreationTime = 16;
                generated.LoggingStartTime = 24;
                generated.LoggingStopTime = 32;
                generated.FactoryCalibrationDate = 40;
                generated.ReadingInterval = 48;
                generated.ChannelData = 56;
                int channelDataEnd = generated.ChannelData;
                var channels = new List<Hdw>();
                for (int chanIndex = 0; chanIndex < chans; chanIndex++)
                {
                    Hdw chan;
                    channelDataEnd = Hdw.Generate(channelDataEnd, fileVersion, out chan);
                    channels.Add(chan);
                }
                generated.Channels = channels.AsReadOnly();
                generated.SerialNumber = channelDataEnd;
                generated.TotalRecords = channelDataEnd + 4;
                generated.TotalReadings = channelDataEnd + 8;
                generated.TotalReadingValues = channelDataEnd + 12;
                generated.ActiveChannelCount = channelDataEnd + 16;
                generated.ReadingIntervalId = channelDataEnd + 17;
                generated.ReadingsPerRecord = channelDataEnd + 18;
                if (fileVersion == 0)
                {
                    generated.RecordLength = channelDataEnd + 19;
                }
                generated.GuiVersion = channelDataEnd + 20;
                generated.KernelVersion = channelDataEnd + 22;
                generated.FileName = channelDataEnd + 24;
                generated.SessionName = channelDataEnd + 48;
                generated.AmbientCalibrationGain = channelDataEnd + 104;
                generated.AmbientCalibrationOffset = generated.AmbientCalibrationGain + 8;
                if (fileVersion != S8FileVersion)
                {
                    generated.RecordLength = channelDataEnd + 120;
                }
                generated.UtcOffset = channelDataEnd + 124;
                generated.Crc = channelDataEnd + 128 - CrcLength;
                return generated;
            }
        }
    }
}
