/*
 * Event types for reports: a handler for marker time changes, and arguments that carry a saved
 * report.
 */
using System;

namespace LORRIRIA.Reports
{
    public delegate void MarkerTimeChangedEventHandler(TimeMarker marker, MarkerTimeChangedEventArgs e);

    public class ReportSavedEventArgs : EventArgs
    {
        public ReportSavedEventArgs(MTReport report)
        {
            Report = report;
        }

        public MTReport Report { get; private set; }
    }
}
