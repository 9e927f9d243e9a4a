/*
 * Event data carrying a single DateTime for marker time changes; it is set in the constructor and
 * read-only afterwards.
 */
using System;

namespace LORRIRIA.Reports
{
    public class MarkerTimeChangedEventArgs : EventArgs
    {
        private DateTime _time;

        public MarkerTimeChangedEventArgs(DateTime time)
            : base()
        {
            this._time = time;
        }

        public DateTime Time
        {
            get
            {
                return this._time;
            }
        }
    }
}
