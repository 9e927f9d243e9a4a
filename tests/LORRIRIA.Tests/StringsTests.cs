using System;
using System.Linq;
using System.Reflection;
using LORRIRIA.Properties;
using Xunit;

namespace LORRIRIA.Tests
{
    public class StringsTests
    {
        /// <summary>
        /// Every string property of the resource classes finds its entry in the embedded resources,
        /// whether its class names the resource through the string table or directly.
        /// </summary>
        [Fact]
        public void ResourcePropertiesReadTheirTextFromTheEmbeddedResources()
        {
            // Only the classes listed here are checked, so a new resource class has to be added to
            // be covered.
            Type[] classes =
            {
                typeof(Resources), typeof(AuditTrailRes), typeof(SecurityRes), typeof(WorkflowsRes), typeof(StatisticsRes),
                typeof(CloudRes), typeof(ExceptionsRes), typeof(WCFRes), typeof(PrivateLabelRes), typeof(PrintingRes),
                typeof(CoolingFlagsRes), typeof(WizardRes), typeof(StartDialogRes), typeof(ExcelRes), typeof(ColorsRes),
                typeof(BatchStartRes), typeof(WirelessDiagRes), typeof(LCDScreenshotDialogRes), typeof(DevicePropertiesAlarmRes),
                typeof(DevicePropertiesDiagnosticsRes), typeof(DevicePropertiesDisplayRes), typeof(LineManagementRes),
                typeof(MathChannelRes), typeof(OptionsRes), typeof(AlarmRuleRes), typeof(DataReportRes),
                typeof(LORRIRIA.Cloud.API.ApiRes), typeof(StringResources),
            };
            foreach (Type type in classes)
            {
                // Only static non-public string properties are read. A null value fails with the
                // class and property names.
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Static | BindingFlags.NonPublic).Where(p => p.PropertyType == typeof(string)))
                    Assert.True(property.GetValue(null) != null, type.Name + "." + property.Name);
            }

            // The first argument fills the lower bound of the range.
            Assert.Equal("Value must be between 1 and 5.", string.Format(ExceptionsRes.ValueMustBeBetweenFormat, 1, 5));
            Assert.Equal("Label position", LineManagementRes.LabelPosition);
            // The key that names the resource is the one TimeMarker raises for its property of the same name.
            Assert.Equal(nameof(LineManagementRes.LabelPosition), ch.A(-1120489998));
        }
    }
}
