using System;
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
        /// A no-readings condition on a logger read in real time goes off once its interval has passed since the last reading.
        /// </summary>
        [Fact]
        public void NoReadingsConditionIsMetAfterItsInterval()
        {
            var logger = new SimulatedLogger("S2000001", "Alarm", 60);
            logger.Start();
            logger.StartDate = DateTime.Now.AddMinutes(-10);
            logger.Stop();
            var dataset = logger.Download();
            var readings = dataset.Readings;
            RealtimeAlarming.UpdateReadingAlarms(dataset, readings);

            var condition = new AlarmCondition { ConditionIndex = logger.Channels.Count };
            condition.ConditionDevice = new ConditionDevice(logger);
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
                Assert.Equal(last, met.LastReadingTime);
                Assert.Equal(readings.Count - 1, met.LastReadingIndex);
            }
            finally
            {
                RealtimeAlarming.RealtimeDatasets.Remove(realtime);
            }
        }
    }
}
