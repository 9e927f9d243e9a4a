/*
 * Base class for every report statistic in this document. Subclasses supply resource keys for name
 * and description and compute a value from a ClippedDatasetVM in GetResult, which returns either a
 * formatted string, a TimeSpan/DateTime, or a text message when not applicable. Parameter changes
 * in subclasses call OnCalculationChanged so subscribers to CalculationChanged can recompute.
 * Statistics sort by localized name and clone through their runtime type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LORRIRIA.Reports.DSViewStates;
using MTCommon;
using LORRIRIA.Helper_Classes;
using VelleNix.Units;
using MTCommon.Extensions;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public abstract class Statistic : NotifyPropertyChangedBase, IComparable<Statistic>, ICloneable, IComparable
    {
        /// <summary>
        /// Excluded from serialization, so a deserialized statistic starts with no subscribers.
        /// </summary>
        [NonSerialized]
        private EventHandler _calculationChanged;
        public event EventHandler CalculationChanged
        {
            // Lock-free subscribe: the combined delegate is written only if the field still holds
            // the value read, otherwise the loop retries with the newer value.
            add
            {
                EventHandler previousHandler, newHandler;
                do
                {
                    previousHandler = _calculationChanged;
                    newHandler = (EventHandler) Delegate.Combine(previousHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref _calculationChanged, newHandler,
                    previousHandler) != previousHandler);
            }
            // Same retry loop as add, so concurrent removals and additions are not lost.
            remove
            {
                EventHandler previousHandler, newHandler;
                do
                {
                    previousHandler = _calculationChanged;
                    newHandler = (EventHandler) Delegate.Remove(previousHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref _calculationChanged, newHandler,
                    previousHandler) != previousHandler);
            }
        }

        protected abstract string NameResource { get; }
        protected abstract string DescriptionResource { get; }

        /// <summary>
        /// Only as unique as GetHashCode.
        /// </summary>
        public string UniqueName
        {
            get { return GetHashCode().ToString(); }
        }

        public virtual string Name
        {
            get
            {
                // A missing or whitespace-only resource falls back to the key itself, so an
                // unlocalized statistic shows its key.
                var resourceValue = Properties.StatisticsRes.ResourceManager.GetString(NameResource);

                if (string.IsNullOrWhiteSpace(resourceValue))
                    resourceValue = NameResource;
                return resourceValue;
            }
        }

        public string Description
        {
            get
            {
                var resourceValue = Properties.StatisticsRes.ResourceManager.GetString(DescriptionResource);

                if (string.IsNullOrWhiteSpace(resourceValue))
                    resourceValue = DescriptionResource;
                return resourceValue;
            }
        }

        /// <summary>
        /// Uses the view's ValueStringFormat; with appendUnit the label follows a single space.
        /// </summary>
        protected static string FormatDouble(ViewStateBase view, double value, bool appendUnit)
        {
            var toReturn = value.ToString(view.ValueStringFormat);
            if (appendUnit)
                toReturn += " " + view.Unit.Label;
            return toReturn;
        }

        /// <summary>
        /// Passes Precision + 2 to Round and prints with the default ToString, ignoring
        /// ValueStringFormat.
        /// </summary>
        protected static string FormatHighPrecisionDouble(ViewStateBase view, double value, bool appendUnit)
        {
            var toReturn = value.Round(view.Precision + 2).ToString();
            if (appendUnit)
                toReturn += " " + view.Unit.Label;
            return toReturn;
        }

        public abstract object GetResult(ClippedDatasetVM set, bool appendUnit);

        protected virtual void OnCalculationChanged()
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot cause a null invocation.
            EventHandler calculationChanged = _calculationChanged;
            if (calculationChanged != null) calculationChanged(this, new EventArgs());
        }

        /// <summary>
        /// Raises PropertyChanged for the two resource-backed properties so bindings reread them
        /// after a language change.
        /// </summary>
        internal void RefreshLocalization()
        {
            OnPropertyChanged("Name");
            OnPropertyChanged("Description");
        }

        /// <summary>
        /// Activator.CreateInstance needs a public parameterless constructor on the runtime type;
        /// no parameter values are copied, so subclasses with settings override Clone.
        /// </summary>
        public virtual object Clone()
        {
            var toReturn = Activator.CreateInstance(GetType()) as Statistic;
            toReturn.OnCalculationChanged();
            return toReturn;
        }

        public override string ToString()
        {
            return Name;
        }

        public int CompareTo(Statistic other)
        {
            // A null other returns -1, placing this statistic before null.
            if (other == null) return -1;
            // Culture-sensitive string comparison of the localized names.
            return Name.CompareTo(other.Name);
        }

        public int CompareTo(object obj)
        {
            // Objects that are not a Statistic become null and compare like null.
            return CompareTo(obj as Statistic);
        }
    }
}
