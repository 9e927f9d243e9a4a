/*
 * Tests the real-time alarm check. Each test builds an AlarmRule around one AlarmCondition on a
 * simulated logger, adds a RealtimeDataset to the static RealtimeAlarming.RealtimeDatasets list,
 * and calls RealtimeAlarming.CheckAlarms at a chosen time to see which rules are raised. That list
 * is shared static state, so each test that adds to it removes its entry again in a finally block.
 * The copy test calls DeepCopy on a rule, as saving the rules does, and checks that the
 * condition's kind and channel index survive.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LORRIRIA.Alarming;
using MTCommon.Extensions;
using VelleNix;
using Xunit;

namespace LORRIRIA.Tests
{
    public class AlarmTests
    {
        /// <summary>
        /// A threshold condition on a logger read in real time stays quiet on a reading inside the threshold and goes off on one past it.
        /// </summary>
        [Fact]
        public void ThresholdConditionIsMetByAReadingPastIt()
        {
            // The logger streams readings once StartRealtime(1) is called below, and raises
            // RealtimeReadingRetrieved for each batch it reads.
            var logger = new SimulatedLogger("S2000002", "Alarm", 1);
            var dataset = new Dataset(logger, logger.ReadingRate, true);
            // ConditionIndex 0 is the first channel, the one whose calibration the test changes to
            // push readings past the threshold.
            var condition = new AlarmCondition { ConditionDevice = new ConditionDevice(logger), ConditionIndex = 0 };
            condition.Threshold = AlarmRuleThreshold.Above;
            // Above with Reading 40 is met by a reading over 40, which the last assert checks
            // through LastReading.
            condition.Reading = 40;
            condition.Interval = AlarmRuleThresholdInterval.Readings;
            var rule = new AlarmRule { Name = "Too warm", AlarmConditions = new ObservableCollection<AlarmCondition> { condition } };
            var realtime = new RealtimeDataset(dataset, DateTimeExtensions.MinValueUTC);
            // Hands each batch from the logger's event to the test thread, which takes them one at
            // a time in readAfter.
            var received = new BlockingCollection<IList<Device.ReadingValue>>();
            logger.RealtimeReadingRetrieved += (s, e) => received.Add(e.Readings);
            // Adds batches to the dataset until one ends after the given time, so the check sees
            // at least one reading taken after the last change, then runs CheckAlarms at the
            // current time.
            Func<DateTime, IList<AlarmTriggeredViewModel>> readAfter = since =>
            {
                IList<Device.ReadingValue> readings;
                do
                {
                    // Fails the test if no batch arrives within five seconds, rather than waiting
                    // forever.
                    Assert.True(received.TryTake(out readings, 5000));
                    dataset.AddReadingRange(readings.ToArray());
                }
                while (readings.Last().TimeStamp <= since);
                return RealtimeAlarming.CheckAlarms(new[] { rule }, DateTime.Now);
            };

            // Added before streaming starts, and removed in the finally block so later tests find
            // the shared list as it was.
            RealtimeAlarming.RealtimeDatasets.Add(realtime);
            logger.StartRealtime(1);
            try
            {
                // DateTime.MinValue takes the first batch as it comes, and the uncalibrated
                // readings are expected to raise nothing.
                Assert.Empty(readAfter(DateTime.MinValue));

                // the sensor now reads 50 degrees higher
                logger.Channels[0].Calibration = new List<double> { 50, 1 };
                // The cutoff is taken after the calibration change, so the loop skips batches read
                // before it. Exactly one alarm, with one condition and one result, is expected.
                var alarm = readAfter(DateTime.Now).Single();
                var met = Assert.IsType<ThresholdMetAlarmCondition>(alarm.Conditions.Single().Results.Single());
                // The result points at the newest reading in the dataset, the one at
                // Readings.Count - 1.
                Assert.Equal(dataset.Readings.Count - 1, met.LastReadingIndex);
                Assert.True(met.LastReading > 40);
            }
            finally
            {
                // Stops the stream even when an assert fails, so the logger doesn't keep raising
                // events into later tests.
                logger.StopRealtime();
                RealtimeAlarming.RealtimeDatasets.Remove(realtime);
            }
        }

        /// <summary>
        /// Saving the rules copies them, which rebuilds each condition's logger from its model: a threshold condition keeps its channel.
        /// </summary>
        [Fact]
        public void ACopiedThresholdConditionKeepsItsChannel()
        {
            // ConditionIndex 2 picks the third channel of this logger.
            var logger = new SimulatedCO2Logger("S3000001", "CO2", 60);
            var condition = new AlarmCondition { ConditionDevice = new ConditionDevice(logger), ConditionIndex = 2 };
            var rule = new AlarmRule { Name = "CO2", AlarmConditions = new ObservableCollection<AlarmCondition> { condition } };

            // The copy, not the original, is checked, because the copy's logger is rebuilt from
            // its model.
            var copy = rule.DeepCopy().AlarmConditions.Single();

            // A rebuilt logger must still have more than two channels, or index 2 would read as
            // the no-readings check.
            Assert.False(copy.IsNoReadingsCheck);
            Assert.Equal(2, copy.ConditionIndex);
        }

        /// <summary>
        /// A no-readings condition on a logger read in real time goes off once its interval has passed since the last reading.
        /// </summary>
        [Fact]
        public void NoReadingsConditionIsMetAfterItsInterval()
        {
            // Starting, back-dating the start by ten minutes and stopping gives a download with
            // past readings; the test takes the time of the last one.
            var logger = new SimulatedLogger("S2000001", "Alarm", 60);
            logger.Start();
            logger.StartDate = DateTime.Now.AddMinutes(-10);
            logger.Stop();
            var dataset = logger.Download();
            var readings = dataset.Readings;
            RealtimeAlarming.UpdateReadingAlarms(dataset, readings);

            // An index equal to the channel count, one past the last channel, is what makes this a
            // no-readings check, as asserted below.
            var condition = new AlarmCondition { ConditionIndex = logger.Channels.Count };
            condition.ConditionDevice = new ConditionDevice(logger);
            // Five minutes with no reading meets the condition: the check at last + 4 minutes
            // raises nothing, the one at last + 6 raises the rule.
            condition.Amount = 5;
            condition.Interval = AlarmRuleThresholdInterval.Minutes;
            var rule = new AlarmRule { Name = "No readings", AlarmConditions = new ObservableCollection<AlarmCondition> { condition } };
            var realtime = new RealtimeDataset(dataset, DateTimeExtensions.MinValueUTC);
            var last = readings.Last().TimeStamp;

            RealtimeAlarming.RealtimeDatasets.Add(realtime);
            try
            {
                Assert.True(condition.IsNoReadingsCheck);
                Assert.Empty(RealtimeAlarming.CheckAlarms(new[] { rule }, last.AddMinutes(4)));

                var alarm = RealtimeAlarming.CheckAlarms(new[] { rule }, last.AddMinutes(6)).Single();
                var met = Assert.IsType<NoReadingsMetAlarmCondition>(alarm.Conditions.Single().Results.Single());
                // The result records when the newest reading was taken and where it sits in the
                // downloaded readings.
                Assert.Equal(last, met.LastReadingTime);
                Assert.Equal(readings.Count - 1, met.LastReadingIndex);

                // saving the rules replaces them with copies; the alarm still counts as raised
                Assert.Empty(RealtimeAlarming.CheckAlarms(new[] { rule.DeepCopy() }, last.AddMinutes(7)));

                // while a rule that ignores further rules stays met, the rules after it are not raised
                rule.Actions.Add(new AlarmAction { Action = AlarmRuleAction.IgnoreFurtherRules });
                // Later shares the very same condition object, so it is met as well, and only the
                // ignore action on the first rule keeps it from being raised.
                var later = new AlarmRule { Name = "Later", AlarmConditions = new ObservableCollection<AlarmCondition> { condition } };
                // The first rule is already raised and stays met, so neither rule comes back.
                Assert.Empty(RealtimeAlarming.CheckAlarms(new[] { rule, later }, last.AddMinutes(8)));
            }
            finally
            {
                // Takes the dataset off the shared static list, even when an assert fails.
                RealtimeAlarming.RealtimeDatasets.Remove(realtime);
            }
        }
    }
}
