using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Workflows;
using LORRIRIA.Workflows.WorkFlowActions;
using LORRIRIA.Workflows.WorkFlowTargets;
using LORRIRIA.Workflows.WorkFlowTriggers;
using VelleNix;
using Xunit;

namespace LORRIRIA.Tests
{
    public class WorkflowTests
    {
        /// <summary>
        /// Counts the work handed to it as the user interface's, then runs it on the thread pool.
        /// </summary>
        private sealed class UIRecorder : SynchronizationContext
        {
            public int Posts;

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref Posts);
                base.Post(d, state);
            }
        }

        private static TimeWorkFlowTrigger Trigger(Recurrence recurrence, DateTime time)
        {
            return new TimeWorkFlowTrigger { Recurrence = recurrence, Time = time };
        }

        private static WorkFlow DownloadOnConnect(WorkFlowTarget target)
        {
            var workflow = new WorkFlow { Name = target.Name, Settings = new WorkflowSettings() };
            workflow.Triggers.Add(new DeviceConnectedWorkFlowTrigger { Target = target });
            workflow.Actions.Add(new DownloadDeviceWorkFlowAction());
            workflow.Enabled = true;
            return workflow;
        }

        [Fact]
        public void TimeTriggerRunsNextOnItsRecurrence()
        {
            var now = DateTime.Now;
            var today = now.Date;
            var monthStart = today.AddDays(1 - today.Day);

            Assert.Equal(today.AddDays(1), Trigger(Recurrence.OneOff, today.AddDays(1)).GetNextTriggerTime());
            Assert.Equal(default(DateTime), Trigger(Recurrence.OneOff, today.AddDays(-1)).GetNextTriggerTime());

            var daily = Trigger(Recurrence.Daily, today.AddDays(-6));
            daily.DayInterval = 3;
            Assert.Equal(today.AddDays(3), daily.GetNextTriggerTime());

            var inTwoDays = today.AddDays(2);
            var weekly = Trigger(Recurrence.Weekly, today.AddDays(-14));
            weekly.DayOfWeekFlagged = (RecurrenceDayOfWeek)(1 << ((int)inTwoDays.DayOfWeek + 6) % 7);
            Assert.Equal(inTwoDays, weekly.GetNextTriggerTime());

            var monthly = Trigger(Recurrence.Monthly, monthStart.AddMonths(-2));
            monthly.DayInterval = 28;
            var the28th = monthStart.AddDays(27);
            Assert.Equal(the28th < now ? the28th.AddMonths(1) : the28th, monthly.GetNextTriggerTime());

            var yearly = Trigger(Recurrence.Yearly, new DateTime(today.Year - 2, 1, 1));
            yearly.MonthOfYear = (RecurrenceMonthOfYear)today.Month;
            yearly.DayInterval = 15;
            var the15th = monthStart.AddDays(14);
            Assert.Equal(the15th < now ? the15th.AddYears(1) : the15th, yearly.GetNextTriggerTime());
        }

        /// <summary>
        /// Connecting a simulated logger runs the download of the workflow whose device-type target matches it, not the other's.
        /// </summary>
        [Fact]
        public void DeviceConnectedTriggerDownloadsOnlyLoggersOfItsTargetType()
        {
            var logger = new SimulatedLogger("S3000001", "Workflow", 300);
            logger.Start();
            logger.StartDate = DateTime.Now.AddHours(-2);
            logger.Stop();

            var matching = DownloadOnConnect(new DeviceTypeWorkFlowTarget(logger.ModelInformation.Model));
            var other = DownloadOnConnect(new DeviceTypeWorkFlowTarget(Device.DeviceModel.OctPro));
            try
            {
                Assert.False(logger.CheckForDuplicateDataset());
                Comm.ConnectedDevices.Add(logger);

                var clock = Stopwatch.StartNew();
                while (string.IsNullOrEmpty(matching.LastRunResult) && clock.Elapsed < TimeSpan.FromSeconds(20))
                {
                    Thread.Sleep(50);
                }

                Assert.True(logger.CheckForDuplicateDataset());
                Assert.Equal(default(DateTime), other.LastRunTime);
            }
            finally
            {
                Comm.ConnectedDevices.Remove(logger);
                matching.Enabled = other.Enabled = false;
            }
        }

        /// <summary>
        /// A download the logger's data was already imported by fails; the workflow records why and its notification failure action reports it on screen.
        /// </summary>
        [Fact]
        public void FailingActionRunsTheFailureAction()
        {
            var ui = new UIRecorder();
            SynchronizationContext.SetSynchronizationContext(ui);
            UITaskFactoryHelper.Initialize();
            SynchronizationContext.SetSynchronizationContext(null);

            var logger = new SimulatedLogger("S3000002", "Workflow", 300);
            logger.Start();
            logger.StartDate = DateTime.Now.AddHours(-1);
            logger.Stop();
            logger.Download();
            var workflow = DownloadOnConnect(new AllDevicesWorkFlowTarget());
            try
            {
                Comm.ConnectedDevices.Add(logger);

                var clock = Stopwatch.StartNew();
                while ((string.IsNullOrEmpty(workflow.LastRunResult) || ui.Posts == 0) && clock.Elapsed < TimeSpan.FromSeconds(20))
                {
                    Thread.Sleep(50);
                }

                var reason = string.Format(WorkflowsRes.DataPreviouslyImportedFormat, logger.SerialNumber, logger.ID);
                Assert.Equal(string.Format(WorkflowsRes.ActionFailedFormat, workflow.Actions[0].Name, reason), workflow.LastRunResult);
                Assert.True(ui.Posts > 0);
            }
            finally
            {
                Comm.ConnectedDevices.Remove(logger);
                workflow.Enabled = false;
            }
        }
    }
}
