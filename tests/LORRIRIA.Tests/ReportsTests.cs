/*
 * Exercises report math channels, report collections and report files. The channel tests cover F0
 * lethality, an average that follows datasets as they come and go, and RH from dry and wet bulb on
 * fixed or channel pressure. The remaining tests cover absolute humidity, the timeslice range and
 * the time format, plus round trips through the file serializer, including the refusal of a
 * foreign type. Most tests build per-minute temperature datasets with TemperatureDataset and then
 * check the Values a channel computes from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using VelleNix;
using Xunit;

namespace LORRIRIA.Tests
{
    public class ReportsTests
    {
        /// <summary>
        /// One reading a minute from 08:00 with the given temperatures and 50 % humidity; with no
        /// temperatures the dataset starts empty, as a live one does.
        /// </summary>
        private static Dataset TemperatureDataset(params double[] temperatures)
        {
            var start = new DateTime(2024, 1, 1, 8, 0, 0);
            var readings = temperatures.Select((t, i) => new Device.ReadingValue(start.AddMinutes(i), t, 50.0)).ToList();
            return new Dataset(new SimulatedLogger("S1000009", "Oven", 60), new Device.ReadingRateInfo(60), readings, false);
        }

        [Fact]
        public void F0LethalityAccumulatesOnceTheTemperatureCrossesTmin()
        {
            // Only Tref is set; the expected 10^-2.1 comes from (100 − 121) / 10, so z is 10 here.
            var f0 = new F0SterilizationSingleMathChannel { Tref = 121 };
            // Four readings give three one-minute intervals and so three running totals.
            f0.AddDataset(TemperatureDataset(100, 121, 121, 131), 0);

            // Each minute adds 10^((T - Tref) / z) at the lower of its two temperatures: 10^-2.1, then 1, then 1.
            Assert.Equal(new[] { 0.0079433, 1.0079433, 2.0079433 }, f0.Values.Select(v => Math.Round(v.Value, 7)));
        }

        [Fact]
        public void AnAverageTakesOnlyTheChannelsLeftOnIt()
        {
            var first = TemperatureDataset(20, 22);
            var second = TemperatureDataset(22, 24);
            var average = new DSViewStateMathAverage();
            average.AddDataset(first, 0);
            average.AddDataset(second, 0);
            // Each value is the mean of the two datasets at the same minute: (20 + 22) / 2 = 21
            // and (22 + 24) / 2 = 23.
            Assert.Equal(new[] { 21.0, 23.0 }, average.Values.Select(v => v.Value));

            average.RemoveDataset(first, 0);
            // With the first dataset gone, the values are the second's own readings.
            Assert.Equal(new[] { 22.0, 24.0 }, average.Values.Select(v => v.Value));
            average.RemoveDataset(second, 0);

            // Removing the last dataset leaves no values at all rather than zeros.
            Assert.Empty(average.Values);
        }

        [Fact]
        public void AnAverageAddedBeforeTheFirstRealTimeReadingsFollowsThem()
        {
            var live = TemperatureDataset();
            var average = new DSViewStateMathAverage();
            // The average is attached while the dataset still has no readings.
            average.AddDataset(live, 0);

            var start = new DateTime(2024, 1, 1, 8, 0, 0);
            // Readings appended afterwards must reach the average without it being attached again.
            live.AddReadingRange(new[] { new Device.ReadingValue(start, 20, 50.0), new Device.ReadingValue(start.AddMinutes(1), 22, 50.0) });

            Assert.Equal(new[] { 20.0, 22.0 }, average.Values.Select(v => v.Value));
        }

        [Fact]
        public void ChannelsAddedTogetherAreEachAnnouncedToTheReport()
        {
            var views = new ViewStateBase[] { new RHMathChannel(), new F0SterilizationSingleMathChannel() };
            var children = new DataViewChildrenCollection();
            var announced = new List<object>();
            // NewItems is null for a reset, so only added items are recorded.
            children.CollectionChanged += (s, e) => announced.AddRange(e.NewItems?.Cast<object>() ?? Enumerable.Empty<object>());

            // A report made from a download adds the dataset's channels at once; the report takes up the NewItems it is told of.
            children.AddMany(views);

            // A sequence comparison, so every view must be announced, in the order it was added.
            Assert.Equal(views, announced);
        }

        [Fact]
        public void HumidityShownAsAbsoluteHumidityUsesTheLoggersAirTemperature()
        {
            var logger = new SimulatedLogger("S1000010", "Store", 60);
            var reading = new Device.ReadingValue(new DateTime(2024, 1, 1), 20.0, 50.0);

            // The options' humidity preference g/m³: half saturated air at 20 °C holds about 8.6 g of water a cubic metre.
            Assert.Equal(8.6, DatasetConversionHelper.ConvertSingleReading(reading, logger, 1, VelleNix.Units.HumidityA.Instance), 1);
        }

        [Fact]
        public void TurningTheTimesliceOnShowsTheWholeOfANewReportsData()
        {
            var dataset = TemperatureDataset(20, 21, 22);
            var rh = new RHMathChannel();
            // The same dataset serves as both dry and wet bulb, which is enough to give the
            // channel data to range over.
            rh.AssignDataset(dataset, 0, HumidityRatioMathChannel.DryBulbIndex);
            rh.AssignDataset(dataset, 0, HumidityRatioMathChannel.WetBulbIndex);
            var children = new DataViewChildrenCollection();
            children.Add(rh);

            // Switching the timeslice on is what sets the date range, here 08:00 to 08:02.
            children.TimeVisibility = true;

            // Both sides are compared in UTC so that a difference in DateTimeKind alone cannot
            // fail the test.
            Assert.Equal(dataset.Readings.First().TimeStamp.ToUniversalTime(), children.DateRangeVM.StartDate.ToUniversalTime());
            Assert.Equal(dataset.Readings.Last().TimeStamp.ToUniversalTime(), children.DateRangeVM.EndDate.ToUniversalTime());
        }

        [Fact]
        public void AReportFileKeepsTheReportsTimeRange()
        {
            var children = new DataViewChildrenCollection { EndTime = new DateTime(2024, 1, 1, 9, 0, 0), StartTime = new DateTime(2024, 1, 1, 8, 30, 0) };
            var bins = new ByteBinSerializerHelper();
            // The key returned here is the only handle for fetching the collection back after the
            // round trip.
            long key = bins.StoreObject(children);

            // Writes the bins to the file format, reads them back, and takes the collection stored
            // under the key.
            var read = ((ByteBinSerializerHelper)SerializerHelper.DeserializeFromFile(SerializerHelper.SerializeToFile(bins))).FetchChildrenCollection(key);

            Assert.Equal(children.StartTime, read.StartTime);
            Assert.Equal(children.EndTime, read.EndTime);
        }

        [Fact]
        public void AReportsMathChannelReadBackFromItsFileKeepsItsDatasetsAndValues()
        {
            var rh = new RHMathChannel();
            rh.AssignDataset(TemperatureDataset(25, 25), 0, HumidityRatioMathChannel.DryBulbIndex);
            rh.AssignDataset(TemperatureDataset(20, 20), 0, HumidityRatioMathChannel.WetBulbIndex);
            var children = new DataViewChildrenCollection();
            children.Add(rh);

            // A report file keeps the report's children in its bins and is written through the file serializer.
            var bins = new ByteBinSerializerHelper();
            long key = bins.StoreObject(children);
            var file = (ByteBinSerializerHelper)SerializerHelper.DeserializeFromFile(SerializerHelper.SerializeToFile(bins));

            var read = (RHMathChannel)file.FetchChildrenCollection(key).Single();
            // The dry bulb dataset comes first and the wet bulb second, as their first readings
            // (25 and 20) show.
            Assert.Equal(new[] { 25.0, 20.0 }, read.Datasets.Take(2).Select(d => d.Readings[0].ChannelValues[0].Value));
            Assert.Equal(2, read.Values.Count);
            // Both readings are 25 dry and 20 wet on the default pressure, so both values are the
            // same 63.48 %RH, compared to two places.
            Assert.All(read.Values, v => Assert.Equal(63.48, v.Value, 2));
            // The unit must come back as the shared instance itself, not as an equal copy.
            Assert.Same(VelleNix.Units.HumidityRH.Instance, read.ViewBaseUnit);
        }

        [Fact]
        public void TheRHMathChannelTakesAPressureChannelInItsOwnUnit()
        {
            var rh = new RHMathChannel { PressureSource = PressureSource.Channel };
            rh.AssignDataset(TemperatureDataset(25, 25), 0, HumidityRatioMathChannel.DryBulbIndex);
            rh.AssignDataset(TemperatureDataset(20, 20), 0, HumidityRatioMathChannel.WetBulbIndex);
            var barometer = new SimulatedPressureLogger("S4000009", "Barometer", 60);
            // Two pressure readings at 08:00 and 08:01, on the same minutes as the temperature
            // readings.
            var pressure = new[] { 0, 1 }.Select(i => new Device.ReadingValue(new DateTime(2024, 1, 1, 8, i, 0), 14.7)).ToList();
            rh.AssignDataset(new Dataset(barometer, new Device.ReadingRateInfo(60), pressure, false), 0, HumidityRatioMathChannel.PressureIndex);

            // 14.7 PSIA is about one standard atmosphere, at which 25 degrees dry and 20 wet bulb make 63.5 %RH
            Assert.Equal(2, rh.Values.Count);
            // 63.47 rather than the 63.48 of a fixed atmosphere, since 14.7 PSIA is slightly above
            // the standard 14.696.
            Assert.All(rh.Values, v => Assert.Equal(63.47, v.Value, 2));
        }

        [Fact]
        public void TheRHMathChannelOnAFixedPressureKeepsToItWhenAPressureChannelIsStillAssigned()
        {
            var rh = new RHMathChannel();
            var barometer = new SimulatedPressureLogger("S4000010", "Barometer", 60);
            // 7.35 PSIA is half of 14.7; had the channel been used, the result would be far from
            // 63.48.
            var pressure = new[] { 0, 1 }.Select(i => new Device.ReadingValue(new DateTime(2024, 1, 1, 8, i, 0), 7.35)).ToList();
            // The pressure channel is assigned before the temperatures, so the order of assignment
            // cannot switch the source.
            rh.AssignDataset(new Dataset(barometer, new Device.ReadingRateInfo(60), pressure, false), 0, HumidityRatioMathChannel.PressureIndex);
            rh.AssignDataset(TemperatureDataset(25, 25), 0, HumidityRatioMathChannel.DryBulbIndex);
            rh.AssignDataset(TemperatureDataset(20, 20), 0, HumidityRatioMathChannel.WetBulbIndex);

            // the fixed one atmosphere, not the channel's half atmosphere
            Assert.Equal(2, rh.Values.Count);
            Assert.All(rh.Values, v => Assert.Equal(63.48, v.Value, 2));
        }

        [Fact]
        public void TheTimeOfReadingsHalfASecondApartShowsTenthsOfASecond()
        {
            // The format is chosen for readings half a second apart.
            string text = new DateTime(2024, 1, 1, 8, 0, 7, 500).ToString(MTReport.GetTimeBaseString(0.5));

            // 7.5 seconds past the minute must show its tenths as 07.5.
            Assert.Contains("07.5", text);
        }

        [Fact]
        public void AReportFileHoldingAnObjectThatNoReportWritesIsNotOpened()
        {
            // StringBuilder lies in System.Text and is neither primitive nor listed, so IsWritten
            // accepts it in none of its tests.
            byte[] file = SerializerHelper.SerializeToFile(new System.Text.StringBuilder("text"));

            // SerializationException is the type BindToType throws for a type it refuses.
            Assert.Throws<SerializationException>(() => SerializerHelper.DeserializeFromFile(file));
        }
    }
}
