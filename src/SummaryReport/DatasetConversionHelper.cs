using VelleNix;
using VelleNix.Channels;
using static VelleNix.Device;
using VelleNix.Units;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Static helpers that convert channel readings to another unit. The conversion arguments are
    /// built from the device's channel setup and passed to Unit.Convert by position, so the order
    /// in which they are appended must stay the same.
    /// </summary>
    public class DatasetConversionHelper
    {
        /// <summary>
        /// Converts the readings of a channel within a dataset to the given unit
        /// </summary>
        /// <param name="readings">readings to update</param>
        /// <param name="set">top dataset</param>
        /// <param name="channel">channel index within dataset</param>
        /// <param name="toUnit">the unit to convert to</param>
        /// <param name="resolution">step to round to</param>
        public static void ConvertChannelReadings(IList<DBox> readings, Dataset set, int channel, Unit toUnit, double resolution)
        {
            var sensorChannel = set.Device.Channels[channel];
            var fromUnit = sensorChannel.SensorUnit;
            // Argument order is: the unit's own arguments, then the thermocouple type, then the
            // ambient value and ambient unit, then the reading rate in seconds. Reordering these
            // changes what Convert receives at each position.
            var arguments = new List<object>(fromUnit.GetChannelUnitConversionArguments(toUnit, sensorChannel));
            if (fromUnit.Type == UnitType.Thermocouple)
            {
                // A channel whose sensor unit is a thermocouple must implement
                // IThermocoupleChannel, or the cast yields null and this line throws.
                arguments.Add((set.Device.Channels[channel] as IThermocoupleChannel).ThermocoupleType);
            }

            //is temperature & ambient channel exists
            if (fromUnit is ITemp && set.Device.Channels[set.Device.GetAmbientChannelIndex(channel)].Enabled)
            {
                var ambientChannelIndex = set.Device.GetAmbientChannelIndex(channel);
                var ambientChannel = set.Device.Channels[ambientChannelIndex];

                //setup convert arguments
                arguments.Add(0d); //placeholder for ambient reading
                arguments.Add(ambientChannel.DisplayUnit as Temperature); //target temp for ambient reading conversion
                // This slot holds the ambient value and is overwritten for every reading. ToArray
                // takes a fresh copy each time, so each reading is converted with its own ambient
                // value.
                int ambientValueIndex = arguments.Count - 2;

                //convert the ambient readings
                for (int i = 0; i < set.Readings.Count; i++)
                {
                    //update the arguments per reading
                    arguments[ambientValueIndex] = ambientChannel.ConvertToDisplayUnit(set.Readings[i].ChannelValues[ambientChannelIndex].Value);
                    //update the readings
                    readings[i].Value = ConvertAndRound(set.Readings[i].ChannelValues[channel].Value, fromUnit, toUnit, resolution, arguments.ToArray());
                }
            }
            else
            {
                //do a regular conversion.
                if (toUnit is RateUnit || (toUnit as EngineeringUnit)?.ReferenceUnit is RateUnit)
                    arguments.Add(set.Device.ReadingRate.Seconds);

                // The readings list is indexed in parallel with set.Readings, so it must have at
                // least as many entries.
                for (int i = 0; i < set.Readings.Count; i++)
                {
                    //update the readings
                    readings[i].Value = ConvertAndRound(set.Readings[i].ChannelValues[channel].Value, fromUnit, toUnit, resolution, arguments.ToArray());
                }
            }
        }

        /// <summary>
        /// Converts a given reading to the specified unit. Converts based on the device and passed in channel
        /// </summary>
        /// <param name="index">The index of the reading</param>
        /// <param name="set">The dataset the reading resides in</param>
        /// <param name="channel">The channel</param>
        /// <param name="toUnit">The unit to convert to</param>
        /// <param name="resolution">step to round to</param>
        /// <returns>The converted reading</returns>
        public static double ConvertSingleReading(int index, Dataset set, int channel, Unit toUnit, double resolution = 0)
        {
            // The index must be valid in set.Readings, or the indexer throws.
            return ConvertSingleReading(set.Readings[index], set.Device, channel, toUnit, resolution);
        }

        /// <summary>
        /// Converts a given reading to the specified unit. Converts based on the device and passed in channel
        /// </summary>
        /// <param name="reading">The reading to convert</param>
        /// <param name="device">The device the reading belongs to</param>
        /// <param name="channel">The channel the value in the reading belongs to</param>
        /// <param name="toUnit">The unit to convert the reading value to</param>
        /// <param name="resolution">step to round to</param>
        /// <returns>The converted reading</returns>
        public static double ConvertSingleReading(ReadingValue reading, Device device, int channel, Unit toUnit, double resolution = 0)
        {
            var sensorChannel = device.Channels[channel];
            var fromUnit = sensorChannel.SensorUnit;
            var arguments = new List<object>(fromUnit.GetChannelUnitConversionArguments(toUnit, sensorChannel));
            if (fromUnit.Type == UnitType.Thermocouple)
            {
                arguments.Add((device.Channels[channel] as IThermocoupleChannel).ThermocoupleType);
            }

            //is temperature && ambient channel exists
            if (fromUnit is ITemp && device.Channels[device.GetAmbientChannelIndex(channel)].Enabled)
            {
                var ambientChannelIndex = device.GetAmbientChannelIndex(channel);
                var ambientChannel = device.Channels[ambientChannelIndex];

                //setup convert arguments
                arguments.Add(ambientChannel.ConvertToDisplayUnit(reading.ChannelValues[ambientChannelIndex].Value)); //ambient reading in its display unit
                arguments.Add(ambientChannel.DisplayUnit as Temperature); //target temp for ambient reading conversion
            }

            // The rate in seconds is always the last argument, added after any ambient arguments.
            if (toUnit is RateUnit || (toUnit as EngineeringUnit)?.ReferenceUnit is RateUnit)
                arguments.Add(device.ReadingRate.Seconds);

            return ConvertAndRound(reading.ChannelValues[channel].Value, fromUnit, toUnit, resolution, arguments.ToArray());
        }

        private static double Round(double value, Unit toUnit, Channel channel)
        {
            //Only round when the channel has a thermocouple and already displays in that unit.
            if (channel.HasThermocouple && channel.DisplayUnit == toUnit)
            {
                return channel.Round(value);
            }
            return value;
        }

        /// <summary>
        /// Converts the value of a reading by the provided unit and applies rounding
        /// </summary>
        private static double ConvertAndRound(double value, Unit fromUnit, Unit toUnit, double resolution, params object[] arguments)
        {
            value = fromUnit.Convert(value, toUnit, arguments);

            // A resolution of zero or less skips rounding. The default of 0 in
            // ConvertSingleReading therefore returns the unrounded converted value.
            if (resolution > 0)
            {
                // Rounds to the nearest multiple of resolution, e.g. 12.34 with a step of 0.5
                // gives 24.68, then 25, then 12.5. Math.Round rounds midpoints to even, so 12.25
                // gives 24.5, then 24, then 12.0.
                value = Math.Round(value / resolution, 0) * resolution;
            }
            return value;
        }

    }
}
