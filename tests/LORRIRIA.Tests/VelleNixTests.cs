/*
 * Tests the VelleNix units and the simulated logger: a RateUnit passed through its serialization
 * surrogate, several unit conversions, and a simulated logger found through the acquirers and then
 * downloaded.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Drarivia;
using LORRIRIA.Definitions;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Units;
using Xunit;

namespace LORRIRIA.Tests
{
    public class VelleNixTests
    {
        [Fact]
        public void RateUnitSurvivesItsSurrogateAndConverts()
        {
            var perMinute = RateUnit.GetRateUnitFromTime(Pulse.Instance, 60);
            var surrogate = new RateUnitSurrogate();
            var info = new SerializationInfo(typeof(RateUnit), new FormatterConverter());
            // GetObjectData writes the unit into info; SetObjectData, given no object, builds a
            // new RateUnit from it.
            surrogate.GetObjectData(perMinute, info, new StreamingContext());

            var restored = (RateUnit)surrogate.SetObjectData(null, info, new StreamingContext(), null);

            Assert.Equal(perMinute, restored);
            // 5 with 10.0 becomes 30 in the per-minute unit, that is 5 × 60 / 10.
            Assert.Equal(30, Pulse.Instance.Convert(5, restored, 10.0), 9);
            Assert.Equal(212, TemperatureC.Instance.Convert(100, TemperatureF.Instance), 9);
            // 1 psig is atmospheric pressure, 101325 Pa, plus 6894.757 Pa.
            Assert.Equal(101325 + 6894.757, PSIG.Instance.Convert(1, PascalsA.Instance), 6);
        }

        [Fact]
        public void SimulatedLoggerDownloadsTheReadingsItLogged()
        {
            Device attached = null;
            var provider = MTDevices.Acquirers.OfType<SimulatedProvider>().Single();
            provider.LoggerAttached += d => attached = d;
            // The search makes the simulated provider raise LoggerAttached, which the assert below
            // checks.
            CommManager.StartCOMSearch();
            var logger = MTDevices.Acquirers.SelectMany(a => a.Acquire(null)).First(d => d.SerialNumber == "S1000001");
            Assert.NotNull(attached);

            logger.Start();
            logger.StartDate = DateTime.Now.AddHours(-1);
            logger.Stop();
            var dataset = logger.Download();

            // One hour at one-minute intervals gives 61 readings, counting both ends.
            Assert.Equal(61, logger.Readings);
            Assert.Equal(logger.Readings, dataset.Readings.Count);
            Assert.Equal(TimeSpan.FromMinutes(1), dataset.Readings[1].TimeStamp - dataset.Readings[0].TimeStamp);
            Assert.All(dataset.Readings, r => Assert.InRange(r.ChannelValues[1].Value, 30, 70));
        }
    }
}
