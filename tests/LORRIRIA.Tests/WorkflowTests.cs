/*
 * Tests the workflow classes: when a time trigger next runs for each recurrence, how triggers and
 * workflows come back through SerializerHelper's file round trip, and how a send-e-mail action
 * fills in logger serials. Expected times are worked out from the current date. The monthly and
 * yearly asserts allow for a day that has already passed this month or this year.
 */
using System;
using System.Linq;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Workflows;
using LORRIRIA.Workflows.WorkFlowActions;
using LORRIRIA.Workflows.WorkFlowTargets;
using LORRIRIA.Workflows.WorkFlowTriggers;
using Xunit;

namespace LORRIRIA.Tests
{
    public class WorkflowTests
    {
        private static TimeWorkFlowTrigger Trigger(Recurrence recurrence, DateTime time)
        {
            return new TimeWorkFlowTrigger { Recurrence = recurrence, Time = time };
        }

        [Fact]
        public void TimeTriggerRunsNextOnItsRecurrence()
        {
            var now = DateTime.Now;
            var today = now.Date;
            // today.AddDays(1 - today.Day) is the first of this month; on the 17th it goes back 16
            // days.
            var monthStart = today.AddDays(1 - today.Day);

            Assert.Equal(today.AddDays(1), Trigger(Recurrence.OneOff, today.AddDays(1)).GetNextTriggerTime());
            // A one-off trigger that is already past has no next time and gives default(DateTime).
            Assert.Equal(default(DateTime), Trigger(Recurrence.OneOff, today.AddDays(-1)).GetNextTriggerTime());

            var daily = Trigger(Recurrence.Daily, today.AddDays(-6));
            daily.DayInterval = 3;
            // Running every 3 days from six days ago gives runs at -6, -3 and today at midnight,
            // which has already passed, so the next run is in three days.
            Assert.Equal(today.AddDays(3), daily.GetNextTriggerTime());

            var inTwoDays = today.AddDays(2);
            var weekly = Trigger(Recurrence.Weekly, today.AddDays(-14).AddHours(10));
            // DayOfWeek counts Sunday as 0. Adding 6 modulo 7 maps Monday to bit 0 and Sunday to
            // bit 6, so a Wednesday sets bit 2.
            weekly.DayOfWeekFlagged = (RecurrenceDayOfWeek)(1 << ((int)inTwoDays.DayOfWeek + 6) % 7);
            // The 10:00 time of day from Time is kept on the chosen day.
            Assert.Equal(inTwoDays.AddHours(10), weekly.GetNextTriggerTime());

            var monthly = Trigger(Recurrence.Monthly, monthStart.AddMonths(-2));
            monthly.DayInterval = 28;
            var the28th = monthStart.AddDays(27);
            // Day 28 is monthStart plus 27 days; once it has passed, the next run falls in the
            // following month.
            Assert.Equal(the28th < now ? the28th.AddMonths(1) : the28th, monthly.GetNextTriggerTime());

            var yearly = Trigger(Recurrence.Yearly, new DateTime(today.Year - 2, 1, 1));
            yearly.MonthOfYear = (RecurrenceMonthOfYear)today.Month;
            yearly.DayInterval = 15;
            var the15th = monthStart.AddDays(14);
            // The same rule applies to a yearly trigger: the 15th of this month, or of the same
            // month next year once it has passed.
            Assert.Equal(the15th < now ? the15th.AddYears(1) : the15th, yearly.GetNextTriggerTime());

            // a day the month never has is refused, not searched for
            yearly.MonthOfYear = RecurrenceMonthOfYear.April;
            yearly.DayInterval = 31;
            Assert.False(yearly.IsValid());
        }

        [Fact]
        public void ATriggerTargetingAllDevicesIsReadBackFromItsFile()
        {
            var trigger = Trigger(Recurrence.Daily, DateTime.Today);
            trigger.Target = new AllDevicesWorkFlowTarget();

            var read = (TimeWorkFlowTrigger)SerializerHelper.DeserializeFromFile(SerializerHelper.SerializeToFile(trigger));

            // The target's concrete type survives the file round trip.
            Assert.IsType<AllDevicesWorkFlowTarget>(read.Target);
        }

        [Fact]
        public void AWorkflowIsReadBackFromItsFileWithEachOfItsActions()
        {
            var workflow = new WorkFlow { Name = "Night" };
            workflow.Actions.Add(new QuickStartDeviceWorkFlowAction());
            workflow.Actions.Add(new StopDeviceWorkFlowAction());

            var read = (WorkFlow)SerializerHelper.DeserializeFromFile(SerializerHelper.SerializeToFile(workflow));

            // Both the types and the order of the actions survive.
            Assert.Equal(new[] { typeof(QuickStartDeviceWorkFlowAction), typeof(StopDeviceWorkFlowAction) }, read.Actions.Select(a => a.GetType()));
        }

        [Fact]
        public void AnEMailNamesEachLoggerOnceWhenTwoTriggersIncludeIt()
        {
            var loggers = new VelleNix.Device[] { new VelleNix.SimulatedLogger("S1000001", "Freezer", 60), new VelleNix.SimulatedLogger("S1000002", "Fridge", 60) };
            // Both triggers report both loggers, so each serial is offered twice.
            var results = new[] { new TriggerExecutionResult(new DeviceConnectedWorkFlowTrigger(), loggers), new TriggerExecutionResult(Trigger(Recurrence.Daily, DateTime.Today), loggers) };

            string text = new SendEmailWorkFlowAction().PerformSubstitutions("#DeviceSerial#", results);

            // Splitting on the serial and subtracting one counts how many times it occurs.
            Assert.Equal(1, text.Split(new[] { "S1000001" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("S1000002", text);
        }
    }
}
