/*
 * Holds the engineering unit being edited by the wizard pages together with its rate settings,
 * raising property-change notifications for bindings. Turning IsRate on sets both intervals to
 * Second, and turning it off sets them to Unspecified. Each interval change recomputes its display
 * suffix. ApplyRateConversion, called when the creation page is left going forward, rescales the
 * unit's gain from the reference interval to the unit interval.
 */
using System;
using VelleNix.Units;
using LORRIRIA.Properties;

namespace LORRIRIA.Wizards
{
    internal sealed class EngineeringUnitModel : WizardSettingModel
    {
        #region Private Fields

        /// <summary>
        /// Null until Unit is assigned; ApplyRateConversion and the creation page dereference it.
        /// </summary>
        private EngineeringUnit engunit;
        private string unitIntervalSuffix = string.Empty;
        private string refIntervalSuffix = string.Empty;
        private PulseInterval refInterval;
        private PulseInterval unitInterval;
        private bool isRate = false;

        #endregion

        #region Constructors

        public EngineeringUnitModel()
        {
        }

        #endregion

        #region Properties

        public EngineeringUnit Unit
        {
            get { return engunit; }
            // Unlike the other setters, this one notifies even when the same instance is assigned
            // again.
            set
            {
                engunit = value;
                OnPropertyChanged("Unit");
            }
        }

        public bool IsRate
        {
            get { return isRate; }
            set
            {
                // Returning on no change keeps the intervals from being reset by a repeated
                // assignment.
                if (this.isRate.Equals(value))
                {
                    return;
                }

                this.isRate = value;
                OnPropertyChanged("IsRate");

                // Assigning through the properties also refreshes both suffixes and notifies, e.g.
                // enabling IsRate gives "/" plus the second abbreviation on both.
                PulseInterval defaultIntervalValue = (this.IsRate ? PulseInterval.Second : PulseInterval.Unspecified);

                this.UnitInterval = defaultIntervalValue;
                this.RefInterval = defaultIntervalValue;
            }
        }

        public string UnitIntervalSuffix
        {
            get { return unitIntervalSuffix; }
            private set
            {
                // Notifies only on an actual change; the field starts as string.Empty.
                if (unitIntervalSuffix.Equals(value))
                {
                    return;
                }

                unitIntervalSuffix = value;
                OnPropertyChanged("UnitIntervalSuffix");
            }
        }

        public string RefIntervalSuffix
        {
            get { return refIntervalSuffix; }
            private set
            {
                if (refIntervalSuffix.Equals(value))
                {
                    return;
                }

                refIntervalSuffix = value;
                OnPropertyChanged("RefIntervalSuffix");
            }
        }

        public PulseInterval RefInterval
        {
            get { return refInterval; }
            set
            {
                if (refInterval.Equals(value))
                {
                    return;
                }

                refInterval = value;
                // The suffix is updated before RefInterval's own notification is raised.
                this.RefIntervalSuffix = GetSuffix(refInterval);
                OnPropertyChanged("RefInterval");
            }
        }

        public PulseInterval UnitInterval
        {
            get { return unitInterval; }
            set
            {
                if (unitInterval.Equals(value))
                {
                    return;
                }

                unitInterval = value;
                this.UnitIntervalSuffix = GetSuffix(unitInterval);
                OnPropertyChanged("UnitInterval");
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns "/" plus the resource abbreviation for Second, Minute, Hour or Day, and an empty
        /// string for any other value such as Unspecified.
        /// </summary>
        private string GetSuffix(PulseInterval pulseInterval)
        {
            string returnValue = String.Empty;

            switch (pulseInterval)
            {
                case PulseInterval.Second:
                    returnValue = "/" + Resources.SecondAbbreviation;
                    break;
                case PulseInterval.Minute:
                    returnValue = "/" + Resources.MinuteAbbreviation;
                    break;
                case PulseInterval.Hour:
                    returnValue = "/" + Resources.HourAbbreviation;
                    break;
                case PulseInterval.Day:
                    returnValue = "/" + Resources.DayLowercase;
                    break;
                default:
                    break;
            }

            return returnValue;
        }

        internal void ApplyRateConversion()
        {
            // Only rate units whose reference base is seconds are rescaled; all others keep their
            // gain.
            if (!this.IsRate || this.Unit.ReferenceUnit.Base != UnitBase.Second)
            {
                return;
            }

            double referenceInterval = this.RefInterval.GetSeconds();
            double unitInterval = this.UnitInterval.GetSeconds();

            // If GetSeconds gives 1 for the reference interval and 60 for the unit interval,
            // intervalConversion is 60 and a gain of 120 becomes 2.
            double intervalConversion = unitInterval / referenceInterval;
            this.Unit.Gain = this.Unit.Gain / intervalConversion;
        }

        #endregion

    }
}
