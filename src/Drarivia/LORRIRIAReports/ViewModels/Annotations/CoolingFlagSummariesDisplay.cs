/*
 * Immutable row for the cooling-flag summary grid: the flag name, the reading number (the summary
 * display passes index plus one), timestamp, temperature, time since the previous row and drop
 * rate per minute. All of these are set once in the constructor and exposed through getters only.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VelleNix.Units;

namespace LORRIRIA.Reports
{
    public sealed class CoolingFlagSummary
    {
        #region fields
        private TimeSpan elapsed;
        private string name;
        private double rate;
        private int readingNumber;
        private double temperature;
        private DateTime timestamp;
        #endregion

        #region constructors
        /// <summary>
        /// Parameter names differ from the properties: timeSinceLast fills Elapsed and degRate
        /// fills Rate; no value is checked or converted.
        /// </summary>
        public CoolingFlagSummary(string flagName, int reading, DateTime time, double temp, TimeSpan timeSinceLast, double degRate)
        {
            this.name = flagName;
            this.readingNumber = reading;
            this.timestamp = time;
            this.temperature = temp;
            this.elapsed = timeSinceLast;
            this.rate = degRate;
        }
        #endregion

        #region properties
        public TimeSpan Elapsed
        {
            get
            {
                return this.elapsed;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public double Rate
        {
            get
            {
                return this.rate;
            }
        }

        public int ReadingNumber
        {
            get
            {
                return this.readingNumber;
            }
        }

        public double Temperature
        {
            get
            {
                return this.temperature;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                return this.timestamp;
            }
        }
        #endregion
    }
}
