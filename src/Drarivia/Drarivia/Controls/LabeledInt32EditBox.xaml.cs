using System;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for LabeledInt32EditBox
    /// </summary>
    public partial class LabeledInt32EditBox : UserControl
    {
        public LabeledInt32EditBox()
        {
            InitializeComponent();
        }

        #region Variables

        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(LabeledInt32EditBox), new PropertyMetadata(string.Empty));
        
        /// <summary>
        /// Typed as nullable double despite the control name. No default is given, so an unset
        /// Value is null. It binds two-way by default, so edits flow back to the source.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(Nullable<double>), typeof(LabeledInt32EditBox), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true});

        #endregion Variables

        #region Properties

        /// <summary>
        ///Label to be displayed inside textbox
        /// </summary>
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// The value, which represents a double
        /// </summary>
        public Nullable<double> Value
        {
            get { return (Nullable<double>)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Method that updates the size of the user input area
        /// </summary>
        private void UpdateInputSize()
        {
            // Get the correct textbox size base on the label size
            txtEditBox.Padding = new Thickness(txtEditBox.Padding.Left, txtEditBox.Padding.Top, ((txtLabel.ActualWidth - txtLabel.Padding.Right) + 5), txtEditBox.Padding.Bottom);
        }

        /// <summary>
        /// Method that's called whenever the editbox is loaded
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The right padding is label width minus the label's right padding plus 5. For
            // example, a 50 wide label with no padding gives 55.
            UpdateInputSize();
        }

        /// <summary>
        /// Handles changes of the label size
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        private void txtLabel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // SizeChanged can fire before Loaded. The first update comes from OnLoaded, so earlier
            // calls are skipped.
            if (this.IsLoaded)
                UpdateInputSize();
        }

        #endregion
    }
}
