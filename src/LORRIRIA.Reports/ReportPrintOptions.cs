using System;
using System.Collections.Generic;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// The saved print settings of each kind of report.
    /// </summary>
    [Serializable]
    public class ReportPrintOptions
    {
        private readonly Dictionary<ReportType, PrintOptions> _settings = new Dictionary<ReportType, PrintOptions>();

        /// <summary>Whether printed graphs show their legend.</summary>
        public bool ShowLegend { get; set; } = true;

        /// <summary>
        /// The settings of the kind of report; new default settings when none were saved.
        /// </summary>
        public PrintOptions GetSettings(ReportType type)
        {
            PrintOptions options;
            if (!_settings.TryGetValue(type, out options))
                _settings.Add(type, options = new PrintOptions());
            return options;
        }

        public void UpdateSettings(ReportType type, PrintOptions options)
        {
            _settings[type] = options;
        }
    }
}
