// Stand-in for the maker's VelleNix device SDK: diagnostics output, time zones and small helpers.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using VelleNix.Configuration;

namespace VelleNix
{
    public enum DebugLevel
    {
        Debug,
        Verbose,
        Service,
    }

    /// <summary>
    /// The SDK's diagnostics: each line goes to the trace and to the listeners of <see cref="DebugStringOut"/>.
    /// </summary>
    public static class DebugOut
    {
        private static readonly ConcurrentDictionary<string, string> Categories = new ConcurrentDictionary<string, string>();

        public static event Action<string, string> DebugStringOut;

        /// <summary>The categories written so far.</summary>
        public static ConcurrentDictionary<string, string> EnabledDebugStrings
        {
            get { return Categories; }
        }

        public static void WriteLine(DebugLevel level, string format, params object[] args)
        {
            WriteLine(level.ToString(), format, args);
        }

        public static void WriteLine(string message)
        {
            WriteLine(DebugLevel.Debug, message);
        }

        public static void WriteLine(string category, string format, params object[] args)
        {
            string text = args == null || args.Length == 0 ? format : string.Format(format, args);
            Categories.TryAdd(category, category);
            Trace.WriteLine(text, category);
            var handler = DebugStringOut;
            if (handler != null)
                handler(category, text + Environment.NewLine); // a whole line, as the Messages file writes it
        }

        public static void WriteLine(System.Reflection.MethodBase method, string format, params object[] args)
        {
            WriteLine(method.DeclaringType.Name + "." + method.Name, format, args);
        }
    }

    public static class MTTimeZone
    {
        /// <summary>The initials of the local time zone's name (e.g. "EST").</summary>
        public static string GetSystemTimezoneAbbreviation()
        {
            var zone = TimeZoneInfo.Local;
            var name = zone.IsDaylightSavingTime(DateTime.Now) ? zone.DaylightName : zone.StandardName;
            return new string(name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(w => w[0]).Where(char.IsLetter).ToArray()).ToUpperInvariant();
        }
    }

    public static class Extensions
    {
        /// <summary>The date a logger reports when it holds no date.</summary>
        public static readonly DateTime MTEPOCH = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>Whether a logger of this thermocouple setting reads temperature: all but a thermocouple read in millivolts.</summary>
        public static bool IsTemperature(this ThermocoupleTypes type)
        {
            return type != ThermocoupleTypes.Millivolts;
        }

        /// <summary>Whether a logger with this trigger counts its triggers.</summary>
        public static bool DisplaysTriggerCount(this Device.DeviceTriggerType type)
        {
            return type == Device.DeviceTriggerType.TriggerLog;
        }

        public static bool IsShock(this Device.DeviceTriggerType type)
        {
            return type == Device.DeviceTriggerType.Shock;
        }

        public static bool IsEngineeringUnitEnabled(this Device device, int channel)
        {
            var c = device.Channels[channel];
            return c.HasEngineeringUnits && (c.IsEngineeringUnitEnabled || device.EngineeringUnitStatus.Enabled);
        }

        /// <summary>Whether two device IDs are the same, ignoring case and surrounding blanks.</summary>
        public static bool HexIDsEqual(string a, string b)
        {
            return string.Equals((a ?? string.Empty).Trim(), (b ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Whether two serial numbers are the same, ignoring leading zeros.</summary>
        public static bool SerialIDsEqual(string a, string b)
        {
            return string.Equals((a ?? string.Empty).Trim().TrimStart('0'), (b ?? string.Empty).Trim().TrimStart('0'), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The number of decimals a resolution step shows (at most 15).</summary>
        public static int GetPrecision(this double value)
        {
            value = Math.Abs(value);
            int digits = 0;
            while (digits < 15 && Math.Abs(value - Math.Round(value)) > 1e-9 * Math.Max(1, value))
            {
                value *= 10;
                digits++;
            }
            return digits;
        }
    }

    public static class Utils
    {
        /// <summary>Whether an exception must not be caught and carried on from.</summary>
        public static bool IsCriticalException(this Exception ex)
        {
            return ex is OutOfMemoryException || ex is StackOverflowException || ex is AccessViolationException || ex is System.Threading.ThreadAbortException;
        }
    }
}

namespace VelleNix.Reports
{
    public enum ReportStatus
    {
        Success,
        Failed,
        Cancelled,
    }
}
