/*
 * Computes a running sterilization lethality total for one temperature channel by summing 10^((T −
 * Tref)/Z) over the time between consecutive readings, measured in units of trefSeconds. Changing
 * Tmin, Z, Tref or trefSeconds triggers Recalculate and sets Modified, and all four are written
 * and read back by the serialization members. DoCalculation appends one value per pair of readings
 * and carries the total forward from the last stored value, so incremental calls from
 * SingleMathChannel extend the same sum. The total restarts at 0 whenever the temperature rises
 * through Tmin.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using VelleNix;
using static VelleNix.Device;
using VelleNix.Units;

namespace LORRIRIA.Reports.DSViewStates
{
    public abstract class SterilizationSingleMathChannel : SingleMathChannel
    {
        private double _Tmin;
        private double _Z;
        private double _Tref;
        private int _trefSeconds;

        protected SterilizationSingleMathChannel()
        {
            this.SetTitle();
            this.InitializePrecisionResolution();
            this.InitializeSterilizationValues();
            this.UpdateUnit(null, null);
            // The setters called above set Modified, so it is reset here to leave a newly built
            // channel unmodified.
            this.Modified = false;
        }

        protected SterilizationSingleMathChannel(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            this.SetTitle();
            this.InitializePrecisionResolution();

            // Entries are matched by name and unknown ones are ignored; a parameter missing from
            // the stream stays at 0, because InitializeSterilizationValues is not run on this
            // path.
            SerializationInfoEnumerator serInfo = info.GetEnumerator();

            while (serInfo.MoveNext())
            {
                SerializationEntry param = serInfo.Current;

                switch (param.Name)
                {
                    case "Tmin":
                        this.Tmin = info.GetDouble(param.Name);
                        break;
                    case "Z":
                        this.Z = info.GetDouble(param.Name);
                        break;
                    case "Tref":
                        this.Tref = info.GetDouble(param.Name);
                        break;
                    case "trefSeconds":
                        this.trefSeconds = info.GetInt32(param.Name);
                        break;
                }
            }

            // Reset because the setters used while loading set Modified to true.
            this.Modified = false;
        }

        /// <summary>
        /// A brief description of the math channel
        /// </summary>
        public override string Description { get { return LORRIRIA.Properties.StatisticsRes.SterilizationDescShort; } }

        /// <summary>
        /// The Tmin sterilization value in Celsius.
        /// </summary>
        public double Tmin
        {
            get { return this._Tmin; }
            set
            {
                // Equal values are ignored, so assigning the current value neither recalculates
                // nor marks the channel modified; the other three setters follow the same pattern.
                if (value != this._Tmin)
                {
                    this._Tmin = value;
                    base.OnPropertyChanged("Tmin");

                    this.Recalculate();

                    this.Modified = true;
                }
            }
        }

        /// <summary>
        /// The Z sterilization value in Celsius.
        /// </summary>
        public double Z
        {
            get { return this._Z; }
            set
            {
                if (value != this._Z)
                {
                    this._Z = value;
                    base.OnPropertyChanged("Z");
                    
                    this.Recalculate();

                    this.Modified = true;
                }
            }
        }

        /// <summary>
        /// The Tref sterilization value in Celsius.
        /// </summary>
        public double Tref
        {
            get { return this._Tref; }
            set 
            {
                if (value != this._Tref)
                {
                    this._Tref = value;
                    base.OnPropertyChanged("Tref");
                    
                    this.Recalculate();

                    this.Modified = true;
                } 
            }
        }

        /// <summary>
        /// The sterilization time base in seconds.
        /// </summary>
        public int trefSeconds
        {
            get { return this._trefSeconds; }
            set
            {
                if (value != this._trefSeconds)
                {
                    this._trefSeconds = value;
                    base.OnPropertyChanged("trefSeconds");
                    
                    this.Recalculate();

                    this.Modified = true;
                }
            }
        }

        /// <summary>
        /// Property for if a math channel advances the dataset and instruments such that we need to display the additional data browser.
        /// </summary>
        public bool CanDisplayAdditionalData { get { return false; } }

        /// <summary>
        /// Populates a System.Runtime.Serialization.SerializationInfo
        /// with the data needed to serialize the channel and
        /// control its serialization behavior.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("Tmin", this.Tmin);
            info.AddValue("Z", this.Z);
            info.AddValue("Tref", this.Tref);
            info.AddValue("trefSeconds", this.trefSeconds);
        }

        protected virtual void SetTitle()
        {
            this.Title = "Sterilization F0";
        }

        protected virtual void InitializeSterilizationValues()
        {
            this.Tmin = 100;
            this.Tref = 121.11111111111;
            this.Z = 10;
            this.trefSeconds = 60;
        }

        protected virtual void InitializePrecisionResolution()
        {
            this.Precision = 2;
            this.Resolution = 0.01;
        }

        /// <summary>
        /// Updates the units on this channel.
        /// </summary>
        /// <param name="baseUnit">The new base unit.</param>
        /// <param name="viewUnit">The nwe view unit.</param>
        /// <returns>True if they are updated; else false.</returns>
        protected override bool UpdateUnit(Unit baseUnit, Unit viewUnit)
        {
            // The arguments are ignored and the unit always comes from GetUnit; because sourceUnit
            // equals newUnit, the result is true only when the view base unit or the display unit
            // differs from it.
            Unit newUnit = this.GetUnit();

            Unit sourceUnit = newUnit;

            bool retval = ViewBaseUnit != sourceUnit || Unit != newUnit;

            if (retval)
            {
                ViewBaseUnit = newUnit;
                this.Unit = newUnit;
            }

            return retval;
        }

        protected virtual Unit GetUnit()
        {
            return Lethality.Instance;
        }

        protected override void UpdatePrecisionResolution()
        {
            //We don't care about the unit for F0; always the same
        }        
        
        protected override void DoCalculation(int startIndex)
        {
            Dataset ds = this.Dataset;

            // Each value spans the reading pair (x − 1, x), so at least startIndex + 2 readings
            // are needed; with startIndex 0 and a single reading nothing is produced.
            if (ds == null || ds.Readings.Count <= startIndex + 1)
            {
                return;
            }

            TimeSpan timeBetween;
            TimeSpan trefTime = new TimeSpan(0, 0, this.trefSeconds);
            double previousTemp = 0;
            double resolution = this.Dataset.Device.Channels[this.ChannelIndex].Resolution;
            // Starting from the last stored total lets an incremental call extend the existing sum
            // instead of restarting at 0.
            double currentDBLethality = this._values.Count > 0 ? this._values.Last().Value : 0;

            for (int x = startIndex + 1; x < ds.Readings.Count; x++)
            {
                ReadingData cvs = ds.Readings[x].ChannelValues[ChannelIndex];

                // Both endpoint temperatures are converted to Celsius at the source channel's
                // resolution and rounded to 12 decimal places before they are compared with Tmin.
                double oldTemp = Math.Round(DatasetConversionHelper.ConvertSingleReading(x - 1, this.Dataset, ChannelIndex, TemperatureC.Instance, resolution), 12);
                double newTemp = Math.Round(DatasetConversionHelper.ConvertSingleReading(x, this.Dataset, ChannelIndex, TemperatureC.Instance, resolution), 12);

                // The lower endpoint is used for the whole interval, so readings of 118 and 122
                // are counted at 118.
                previousTemp = Math.Min(oldTemp, newTemp);
                // Both timestamps are converted to UTC before subtracting, so the interval is
                // measured on one time base.
                timeBetween = ds.Time[x].ToUniversalTime() - ds.Time[x - 1].ToUniversalTime();

                // An upward crossing starts a new cycle: with Tmin 100, the pair 99 → 101 resets
                // the total to 0 and then adds the lethality of 99, which is 0.
                if ((oldTemp <= this.Tmin && newTemp > this.Tmin))
                {
                    currentDBLethality = 0;
                }

                // With Tref 121.11111111111, Z 10 and a 30 s interval on the default 60 s base, a
                // temperature of 121.11111111111 adds 1 × 0.5 and 111.11111111111 adds 0.1 × 0.5.
                currentDBLethality += this.GetLethality(previousTemp) * (timeBetween.TotalMinutes / trefTime.TotalMinutes);
                // The value takes the status and time of the later reading but index x − 1, so
                // value i describes the interval that ends at reading i + 1.
                this.AddPoint(currentDBLethality, cvs.Status, ds.Time[x], x - 1);
            }

            // Update UI
            OnViewPointsChanged(_values.Skip(startIndex).ToArray());
        }
        
        /// <summary>
        /// Calculates the lethality at a given temperature.
        /// </summary>
        /// <param name="temperature">The temperature</param>
        /// <returns>The lethality at a given temperature.</returns>
        private double GetLethality(double temperature)
        {
            // Temperatures below Tmin contribute nothing; at or above it, each Z degrees below
            // Tref divides the rate by ten.
            if (temperature >= this.Tmin)
            {
                return Math.Pow(10, (temperature - this.Tref) / this.Z);
            }

            return 0;
        }
    }
}
