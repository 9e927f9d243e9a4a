using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LORRIRIA.Helper_Classes;
using MTControls;
using MTControls.Helpers;

namespace LORRIRIA
{
    /// <summary>
    /// Represents a rule that validates choices in the <see cref="PressureCoefficientsDialog"/> window.
    /// </summary>
    public sealed class PressureCoefficientRule : ValidationRule
    {
        /// <summary>
        /// Validates the user input.
        /// </summary>
        /// <param name="value">The value being given by the user.</param>
        /// <param name="cultureInfo">The current culture.</param>
        /// <returns>If the value provided was valid; ValidationResult.ValidResult or if the value was invalid, the reason why it was invalid.</returns>
        public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // A null value becomes a null string, which double.TryParse rejects, so an empty
            // binding fails with the same message as text that is not a number.
            string val = (value == null) ? null : value.ToString();

            double d;
            // Only checks that the text parses with the current thread culture; the parsed number
            // is thrown away and no range is enforced.
            if (!double.TryParse(val, out d))
            {
                return new ValidationResult(false,
                    Properties.ExceptionsRes.ValueIsNotANumber);
            }

            return ValidationResult.ValidResult;
        }
    }

    /// <summary>
    /// Interaction logic for PressureCoefficientsDialog.xaml
    /// </summary>
    public partial class PressureCoefficientsDialog : IconlessWindow
    {
        public PressureCoefficientsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Number of validation errors currently raised inside the window. Save is enabled only
        /// while this is zero.
        /// </summary>
        private int errorCount;

        #region Validation

        /// <summary>
        /// WPF raises Removed for each error it earlier raised as Added, so the count goes back to
        /// zero once every field is valid again.
        /// </summary>
        private void OnValidationError(object sender, ValidationErrorEventArgs e)
        {
            switch (e.Action)
            {
                case ValidationErrorEventAction.Added:
                    {
                        errorCount++;
                    }
                    break;
                case ValidationErrorEventAction.Removed:
                    {
                        errorCount--;
                    }
                    break;
            }

            btnSave.IsEnabled = (errorCount == 0);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            Helpers.UpdateFocusedTextBox(); // Enter leaves the value typed last in its box
            // Checked again after the focused box has been pushed, because that push can raise a
            // new error before the button state catches up.
            if (errorCount == 0)
                ((PressureCoefficientsVM)DataContext).OkCommand.Execute(null);
        }

        #endregion
    }

    /// <summary>
    /// Represents a converter that converts between an object and a string.
    /// </summary>
    public sealed class PressureCoefficientStringConverter : IValueConverter
    {
        /// <summary>
        /// The converter keeps no state, so one shared instance can serve every binding.
        /// </summary>
        static readonly PressureCoefficientStringConverter instance = new PressureCoefficientStringConverter();

        /// <summary>
        /// Gets a shared instance of <see cref="PressureCoefficientStringConverter"/>.
        /// </summary>
        public static PressureCoefficientStringConverter Instance
        {
            get { return instance; }
        }

        #region IValueConverter Members

        /// <summary>
        /// Converts a value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null passes through unchanged, so an empty source shows as an empty box.
            if (value == null)
            {
                return null;
            }

            return value.ToString();
        }

        /// <summary>
        /// Converts a value back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string val = (value == null) ? null : value.ToString();

            double d;
            if (!double.TryParse(val, out d))
            {
                // UnsetValue makes the binding skip the write, so the coefficient keeps its
                // previous number while the text does not parse.
                return DependencyProperty.UnsetValue;
            }

            return d;
        }

        #endregion
    }

    /// <summary>
    /// Provides data for the window.
    /// </summary>
    public class PressureCoefficientsVM : ViewModelViewServiceBase
    {
        private readonly RelayCommand _okCommand;
        /// <summary>
        /// Always exactly 11 coefficients, created in the constructor.
        /// </summary>
        private readonly CoefficientValueVM[] _coefficients = new CoefficientValueVM[11];

        /// <summary>
        /// Initializes a new instance of the <see cref="PressureCoefficientsVM"/> class.
        /// </summary>
        /// <param name="service">The service associated with this viewmodel.</param>
        public PressureCoefficientsVM(ViewService service)
            : base(service)
        {
            // OK closes the view with a true result. Validation is enforced by the window before
            // it executes this.
            _okCommand = new RelayCommand(_ => ViewService.Close(true));
            for (int i = 0; i < _coefficients.Length; i++)
            {
                // Numbered from 1, so the entries run 1 to 11.
                _coefficients[i] = new CoefficientValueVM(i + 1);
            }
        }

        /// <summary>
        /// Gets the list of 11 available pressure coefficients.
        /// </summary>
        public CoefficientValueVM[] Coefficients
        {
            get { return _coefficients; }
        }

        /// <summary>
        /// The OK command that denotes the user has saved the coefficients.
        /// </summary>
        public RelayCommand OkCommand
        {
            get { return _okCommand; }
        }
    }
}
