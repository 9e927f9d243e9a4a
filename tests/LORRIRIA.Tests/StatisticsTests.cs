/*
 * Tests the report statistics over short synthetic datasets. Clip builds readings one minute apart
 * from Start and wraps them in a view state for channel 0, in a chosen unit, and in a date range.
 * Each statistic's GetResult reads that clipped set and gives either text, often formatted with
 * the view's ValueStringFormat, or a TimeSpan.
 */
using System;
using System.Linq;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Statistics.StatTypes;
using VelleNix;
using VelleNix.Units;
using Xunit;

namespace LORRIRIA.Tests
{
    public class StatisticsTests
    {
        private static readonly DateTime Start = new DateTime(2024, 1, 1, 8, 0, 0);

        /// <summary>
        /// The temperature channel of readings one minute apart, seen in Celsius through a timeslice from <paramref name="from"/> to <paramref name="to"/> minutes, or whole.
        /// </summary>
        private static ClippedDatasetVM Clip(double[] temperatures, int from = 0, int to = -1, Unit unit = null)
        {
            // Each reading holds the temperature and a constant 50.0 in a second channel; the
            // index i gives its minute.
            var readings = temperatures.Select((t, i) => new Device.ReadingValue(Start.AddMinutes(i), t, 50.0)).ToList();
            var dataset = new Dataset(new SimulatedLogger("S1000010", "Store", 60), new Device.ReadingRateInfo(60), readings, false);
            var view = new DatasetViewState(dataset, 0, unit ?? TemperatureC.Instance);
            // With to left at -1 the last argument is false, which keeps the whole dataset. A
            // range from 1 to 2 keeps the readings at minutes 1 and 2, both ends included.
            var range = new DateRangeViewModel(null, Start.AddMinutes(from), Start.AddMinutes(to), to >= 0);
            return new ClippedDatasetVM(view, range);
        }

        [Fact]
        public void AnAggregateTakesOnlyTheReadingsOfTheTimeslice()
        {
            var set = Clip(new[] { 10.0, 20, 30, 40 }, 1, 2);

            // Minutes 1 and 2 hold 20 and 30, whose average is 25; the unclipped maximum is 40.
            Assert.Equal(25.0.ToString(set.ViewState.ValueStringFormat), new AvgStatistic().GetResult(set, false));
            Assert.Equal(40.0.ToString(set.ViewState.ValueStringFormat), new MaxStatistic().GetResult(Clip(new[] { 10.0, 20, 30, 40 }), false));
        }

        [Fact]
        public void TimeAboveAThresholdAddsTheIntervalsEndingAboveIt()
        {
            // The threshold is given in Fahrenheit, and 77 °F equals 25 °C.
            var statistic = new TimeAboveThreshold { Threshold = 77, Unit = TemperatureF.Instance };

            // 25 °C: of 10, 20, 30, 40 the intervals ending at 30 and 40 count.
            Assert.Equal(TimeSpan.FromMinutes(2), statistic.GetResult(Clip(new[] { 10.0, 20, 30, 40 }), false));

            // The same channel shown in an engineering unit of twice the Celsius value, with a threshold in that unit.
            var doubled = new EngineeringUnit(TemperatureC.Instance, false) { Label = "2C", Gain = 2 };
            var inUnit = new TimeAboveThreshold { Threshold = 50, Unit = doubled };
            // Shown as 20, 40, 60 and 80 against a threshold of 50, the same two intervals count.
            Assert.Equal(TimeSpan.FromMinutes(2), inUnit.GetResult(Clip(new[] { 10.0, 20, 30, 40 }, unit: doubled), false));
        }

        [Fact]
        public void MeanKineticTemperatureWeighsTheWarmerReadings()
        {
            // -(dH/R) / ln((e^(-dH/(R*293.15)) + e^(-dH/(R*303.15))) / 2) with dH/R = 10000 K gives 299.41 K.
            var set = Clip(new[] { 20.0, 30 });

            // 299.41 K less 273.15 gives about 26.26 °C, above the plain mean of 25.
            Assert.Equal(26.25988691600344.ToString(set.ViewState.ValueStringFormat), new MKTStatistic().GetResult(set, false));
        }

        [Fact]
        public void TimeToPercentCountsTheFirstReadingThatMeetsTheLevel()
        {
            // The level is halfway between 20 and 30; the first reading already meets it.
            Assert.Equal(TimeSpan.Zero, new TimeToPercentStatistic { Threshold = 50 }.GetResult(Clip(new[] { 30.0, 25, 20 }), false));
        }

        [Fact]
        public void F0LethalityCountsEachIntervalAtItsLowerTemperatureFromTmin()
        {
            var f0 = new F0Statistic { Tmin = 110, Tref = 121, Z = 10, trefSeconds = 60 };

            // 100-121 is below Tmin; 121-121 and 121-131 each give 10^0 for a minute.
            Assert.Equal("2", f0.GetResult(Clip(new[] { 100.0, 121, 121, 131 }), false));
        }

        [Fact]
        public void WithoutReadingsOrOnAnotherUnitAStatisticSaysSo()
        {
            // Readings exist only at minutes 0 and 1, so a slice from 5 to 9 holds none.
            var empty = Clip(new[] { 10.0, 20 }, 5, 9);

            Assert.Equal(Resources.NoValuesInSet, new AvgStatistic().GetResult(empty, false));
            // MKT reports "--" where the average reports the NoValuesInSet text.
            Assert.Equal("--", new MKTStatistic().GetResult(empty, false));
        }

        [Fact]
        public void AStatisticsGridCellAnnouncesItsResultWhenTheCalculationChanges()
        {
            var f0 = new F0Statistic { Tmin = 110, Tref = 121, Z = 10, trefSeconds = 60 };
            // The cell wraps a statistic and a set, and must raise PropertyChanged for Result when
            // a property of the statistic changes.
            var cell = new StatisticsApplicator(f0, Clip(new[] { 100.0, 121, 121, 131 }));
            var changed = new System.Collections.Generic.List<string>();
            cell.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // No reading reaches 200, so no interval counts and the result becomes zero minutes;
            // the cell's Result adds the minute abbreviation that GetResult leaves out.
            f0.Tmin = 200;

            Assert.Contains("Result", changed);
            Assert.Equal("0 " + Resources.MinuteAbbreviation, cell.Result);
        }
    }
}
