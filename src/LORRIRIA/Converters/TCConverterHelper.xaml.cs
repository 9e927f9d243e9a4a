/*
 * A window hosts a view model that turns thermocouple millivolt readings into Celsius temperatures
 * for a chosen thermocouple type. The user enters one millivolt reading and one ambient value per
 * line, and ConvertCommand runs Convert. Convert pairs the two lists line by line and writes one
 * formatted result per line to OutVals. Parse errors, conversion errors and count mismatches are
 * shown in a message box and leave OutVals unchanged. TypeComparer is a separate helper that
 * reduces a sequence to its single shared value, or to null when the values differ.
 */
using VelleNix.Configuration;
using VelleNix.Reports;
using VelleNix.Units;
using MTCommon;
using MTControls.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Interaction logic for TCConverterHelper.xaml
    /// </summary>
    public partial class TCConverterHelper : Window
    {
        public TCConverterHelper()
        {
            InitializeComponent();
        }
    }

    public class TCConverterVM : NotifyPropertyChangedBase
    {
        #region Members
        private ThermocoupleTypes _SelectedTCType;
        private const string PropNameSelectedTCType = "SelectedTCType";

        private Collection<ThermocoupleTypes> _TCTypes;
        private const string PropNameTCTypes = "TCTypes";

        private string _MVVals;
        private const string PropNameMVVals = "MVVals";

        private string _AmbientVals;
        private const string PropNameAmbientVals = "AmbientVals";

        private string _OutVals;
        private const string PropNameOutVals = "OutVals";
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the SelectedTCType.
        /// </summary>
        public ThermocoupleTypes SelectedTCType
        {
            get { return _SelectedTCType; }
            set
            {
                // An equal value returns early, so bound controls are notified only on a real
                // change.
                if (_SelectedTCType == value)
                {
                    return;
                }
                _SelectedTCType = value;
                OnPropertyChanged(PropNameSelectedTCType);
            }
        }

        /// <summary>
        /// Gets or sets the TCTypes.
        /// </summary>
        public Collection<ThermocoupleTypes> TCTypes
        {
            get { return _TCTypes; }
            set
            {
                if (_TCTypes == value)
                {
                    return;
                }
                _TCTypes = value;
                OnPropertyChanged(PropNameTCTypes);
            }
        }

        /// <summary>
        /// Gets or sets the MVVals.
        /// </summary>
        public string MVVals
        {
            get { return _MVVals; }
            set
            {
                if (_MVVals == value)
                {
                    return;
                }
                _MVVals = value;
                OnPropertyChanged(PropNameMVVals);
            }
        }

        /// <summary>
        /// Gets or sets the AmbientVals.
        /// </summary>
        public string AmbientVals
        {
            get { return _AmbientVals; }
            set
            {
                if (_AmbientVals == value)
                {
                    return;
                }
                _AmbientVals = value;
                OnPropertyChanged(PropNameAmbientVals);
            }
        }

        /// <summary>
        /// Gets or sets the OutVals.
        /// </summary>
        public string OutVals
        {
            get { return _OutVals; }
            set
            {
                if (_OutVals == value)
                {
                    return;
                }
                _OutVals = value;
                OnPropertyChanged(PropNameOutVals);
            }
        }

        #endregion Properties

        /// <summary>
        /// Specifies the Convert Command.
        /// </summary>
        public RelayCommand ConvertCommand { get; private set; }

        /// <summary>
        /// The command parameter is ignored; all input comes from the bound properties and the
        /// selected type.
        /// </summary>
        private void Convert(object val)
        {

            double[] ambientVals;
            try
            {
                // Splitting on both '\r' and '\n' and dropping empty entries handles either line
                // ending and blank lines, so "25\r\n\r\n30" yields [25, 30]; double.Parse uses the
                // current culture and throws on any non-numeric line.
                ambientVals = AmbientVals.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Select(a => double.Parse(a)).ToArray();
                double[] mvs = MVVals.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Select(a => double.Parse(a)).ToArray();

                // Values are paired by position, so both lists must have the same count; two empty
                // inputs pass this check and produce an empty OutVals.
                if (ambientVals.Length != mvs.Length)
                {
                    MessageBox.Show("The number of values must be the same.");
                    return;
                }
                TCMillivolts mv = TCMillivolts.Instance;
                TemperatureC c = TemperatureC.Instance;
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < ambientVals.Length; i++)
                {
                    // Each millivolt reading i is converted to Celsius with ambient value i as
                    // reference and printed with two decimals and group separators, such as 1234.5
                    // becoming "1,234.50".
                    sb.AppendFormat("{0:N2}\n", mv.Convert(mvs[i], c, SelectedTCType, ambientVals[i], TemperatureC.Instance));
                }
                // OutVals is assigned only after every line converts, so a failure part way
                // through keeps the previous output.
                OutVals = sb.ToString();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public TCConverterVM()
        {
            ConvertCommand = new RelayCommand(Convert);
            // The list holds every ThermocoupleTypes value except NotApplicable that IsTemperature
            // accepts, in enum order.
            TCTypes = new Collection<ThermocoupleTypes>(Enum.GetValues(typeof(ThermocoupleTypes)).Cast<ThermocoupleTypes>().Where(t => t != ThermocoupleTypes.NotApplicable && VelleNix.Extensions.IsTemperature(t)).ToList());
            // First() throws if that filter leaves no types, so at least one must pass.
            SelectedTCType = TCTypes.First();
            // Starting both inputs as empty strings, not null, lets Convert split them without a
            // null check.
            MVVals = AmbientVals = string.Empty;
        }
    }


    /// <summary>
    /// Holds the common value of the last sequence passed to Recalculate, or null when the values
    /// are mixed or the sequence is empty.
    /// </summary>
    public class TypeComparer<T> where T : class
    {
        public T Value { get; private set; }

        public bool Recalculate(IEnumerable<T> values)
        {
            T oldValue = Value;
            Value = GetValue(values);
            // != on a class-constrained T compares references, so an Equals-equal but distinct
            // instance still reports a change.
            return oldValue != Value;
        }

        /// <summary>
        /// Returns the first non-null value if every later value equals it by Equals; ["a", "a"]
        /// gives "a" and ["a", "b"] gives null.
        /// </summary>
        private static T GetValue(IEnumerable<T> values)
        {
            T currentVal = null;
            T firstVal = null;
            foreach (T val in values)
            {
                currentVal = val;
                // Null entries before the first non-null one are skipped, because firstVal is
                // still null then.
                if (firstVal == null)
                {
                    firstVal = currentVal;
                }
                else if (!firstVal.Equals(currentVal))
                {
                    // The scan stops at the first value that differs from the first one.
                    return null;
                }
            }
            // An empty sequence, or one holding only nulls, returns null.
            return firstVal;
        }
    }
}
