/*
 * Tests device settings and units on simulated loggers. They cover a settings clone kept in a
 * template and read back through binary serialization, calibration points converted from
 * Fahrenheit to Celsius, the private label picked for the build, an engineering unit that scales
 * downloaded readings, and the matching of a logger's unit against a saved one.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using LORRIRIA.PrivateLabel;
using LORRIRIA.Wizards;
using VelleNix;
using VelleNix.Units;
using Xunit;

namespace LORRIRIA.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void ChangedSettingsAreWrittenToATemplateAndReadBack()
        {
            // Clone gives a settings copy to change, leaving the logger as it was.
            var settings = new SimulatedLogger("S2000002", "Freezer", 60).Clone();
            settings.ID = "Freezer 3";
            settings.ReadingRate = new Device.ReadingRateInfo(300);
            settings.Channels[1].Name = "Door RH";
            var stream = new MemoryStream();

            // Written and read back in the same memory stream; Position is reset to 0 so
            // deserialization starts at the first byte.
            new BinaryFormatter().Serialize(stream, new DevTemplate { Name = "Freezer", Device = settings });
            stream.Position = 0;
            var template = (DevTemplate)new BinaryFormatter().Deserialize(stream);

            Assert.Equal("Freezer", template.Name);
            Assert.Equal("Freezer 3", template.Device.ID);
            Assert.Equal(300, template.Device.ReadingRate.Seconds);
            Assert.Equal("Door RH", template.Device.Channels[1].Name);
            Assert.Equal(settings.ModelInformation.Model, template.Device.ModelInformation.Model);
        }

        [Fact]
        public void CalibrationPointsEnteredInFahrenheitAreRecomputedInTheSensorUnit()
        {
            // 32 and 212 °F are 0 and 100 °C, and 33.8 and 215.6 °F are 1 and 102 °C. The asserts
            // then expect a gain of (102 - 1) / (100 - 0) = 1.01 and an offset of 1 - 1.01 × 0 =
            // 1.
            var setting = new CalibrationSetting { Unit = TemperatureF.Instance };
            setting.ExpectedScale.Low = 32;
            setting.ExpectedScale.High = 212;
            setting.ActualScale.Low = 33.8;
            setting.ActualScale.High = 215.6;

            setting.ConvertScaleUnit(TemperatureC.Instance);

            Assert.Same(TemperatureC.Instance, setting.Unit);
            Assert.Equal(100, setting.ExpectedScale.High, 9);
            Assert.Equal(1.01, setting.Gain, 9);
            Assert.Equal(1, setting.Offset, 9);
        }

        [Fact]
        public void TheDrariviaLabelIsPickedAndOffersOnlyItsLabeledLoggers()
        {
            // Both sides of the model compare are sorted, so the order in which the label lists
            // its models doesn't matter.
            var label = LORRIRIA.PrivateLabel.PrivateLabel.LabelingInformation;

            var models = label.GetSupportedDevicesList();

            Assert.IsType<DrariviaPrivateLabelInfo>(label);
            Assert.Equal(new[] { Device.DeviceModel.T4ICe, Device.DeviceModel.EL_USB_DP300 }.OrderBy(m => m), models.Keys.OrderBy(m => m));
            Assert.All(models.Values, name => Assert.Equal("Instrumentation Cart", name));
        }

        [Fact]
        public void AnEngineeringUnitAppliedToAChannelScalesItsDownloadedReadings()
        {
            var logger = new SimulatedLogger("S2000004", "Tank", 60);
            var settings = logger.Clone();
            // The unit on channel 1 has gain 2 and offset 5. Enabled must be set as well, and the
            // settings are written before the start so the download carries them.
            settings.Channels[1].EngineeringUnit = new EngineeringUnit(HumidityRH.Instance, false) { Description = "Moisture", Label = "MU", Gain = 2, Offset = 5 };
            settings.EngineeringUnitStatus.Enabled = true;
            logger.WriteSettings(settings);
            logger.Start();
            logger.StartDate = DateTime.Now.AddMinutes(-10);

            var dataset = logger.Download();
            var view = new LORRIRIA.Reports.DatasetViewState(dataset, 1, dataset.Device.Channels[1].EngineeringUnit);

            Assert.True(dataset.Device.IsEngineeringUnitEnabled(1));
            // Each value shown is the raw reading × 2 + 5, compared to six decimal places.
            Assert.Equal(dataset.Readings[0].ChannelValues[1].Value * 2 + 5, view.Values[0].Value, 6);
        }

        [Fact]
        public void ALoggersUnitIsTheSavedOneToImportWhateverItsDescriptionOrLabelCase()
        {
            // A shorter description and a label in another case still match, but a gain of 3
            // instead of 2 doesn't.
            var saved = new EngineeringUnit(TemperatureC.Instance, false) { Description = "Tank level", Label = "gal", Gain = 2 };

            Assert.True(saved.IsSimilar(new EngineeringUnit(TemperatureC.Instance, false) { Description = "Tank", Label = "GAL", Gain = 2 }));
            Assert.False(saved.IsSimilar(new EngineeringUnit(TemperatureC.Instance, false) { Description = "Tank level", Label = "gal", Gain = 3 }));
        }
    }
}
