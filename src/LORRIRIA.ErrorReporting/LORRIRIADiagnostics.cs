/*
 * Builds a multi-line text of the operating system, runtime, cultures, processor count, working
 * set and process start time.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace LORRIRIA.ErrorReporting
{
    /// <summary>
    /// The state of the machine and the process, for error reports.
    /// </summary>
    public static class LORRIRIADiagnostics
    {
        public static string GetDiagnosticsString()
        {
            var text = new StringBuilder();
            // The Process handle is disposed once its values are read.
            using (Process process = Process.GetCurrentProcess())
            {
                text.AppendLine("OS: " + Environment.OSVersion + (Environment.Is64BitOperatingSystem ? " (64-bit)" : " (32-bit)"));
                text.AppendLine("CLR: " + Environment.Version + (Environment.Is64BitProcess ? " (64-bit process)" : " (32-bit process)"));
                text.AppendLine("Culture: " + CultureInfo.CurrentCulture + " / " + CultureInfo.CurrentUICulture);
                text.AppendLine("Processors: " + Environment.ProcessorCount);
                // Integer division truncates: 157,286,400 bytes ÷ 1,048,576 gives 150 MB, and 1.9
                // MB shows as 1 MB.
                text.AppendLine("Working set: " + process.WorkingSet64 / (1024 * 1024) + " MB");
                // The round-trip "o" format writes the local start time with its UTC offset, the
                // same in every culture.
                text.AppendLine("Running since: " + process.StartTime.ToString("o", CultureInfo.InvariantCulture));
            }
            return text.ToString();
        }
    }
}
