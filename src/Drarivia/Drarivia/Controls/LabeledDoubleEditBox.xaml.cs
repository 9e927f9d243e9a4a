using System;
using System.Windows;
using System.Windows.Controls;

using ActiproSoftware.Windows.Controls.Editors;
using ActiproSoftware.Windows.Controls.Editors.Primitives;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for LabeledDoubleEditBox.xaml
    /// </summary>
    public partial class LabeledDoubleEditBox : UserControl
    {
        public LabeledDoubleEditBox()
        {
            InitializeComponent();
        }

        #region Variables

        /// <summary>
        /// Hidden by default. UpdateInputSize widens the label padding only when this is Visible.
        /// </summary>
        public static readonly DependencyProperty SpinnerVisibilityProperty =
            DependencyProperty.Register("SpinnerVisibility", typeof(SpinnerVisibility), typeof(LabeledDoubleEditBox), new PropertyMetadata(SpinnerVisibility.Hidden));

	    public static readonly DependencyProperty LabelProperty = 
		    DependencyProperty.Register("Label", typeof(string), typeof(LabeledDoubleEditBox), new PropertyMetadata(string.Empty));

	    /// <summary>
	    /// The default is taken from the inner edit box's own Value default, so an unset Value
	    /// shows the same as a bare edit box. BindsTwoWayByDefault lets a plain {Binding} write
	    /// user edits back to the source.
	    /// </summary>
	    public static readonly DependencyProperty ValueProperty = 
		    DependencyProperty.Register("Value", typeof(Nullable<double>), typeof(LabeledDoubleEditBox), new FrameworkPropertyMetadata(PartEditBoxBase<Nullable<double>>.ValueProperty.DefaultMetadata.DefaultValue) {  BindsTwoWayByDefault = true});

	    /// <summary>
	    /// These defaults are read from DoubleEditBox's registered metadata, so leaving Format,
	    /// Minimum, Maximum or SmallChange unset behaves like the bare DoubleEditBox.
	    /// </summary>
	    public static readonly DependencyProperty FormatProperty = 
		    DependencyProperty.Register("Format", typeof(string), typeof(LabeledDoubleEditBox), new PropertyMetadata(DoubleEditBox.FormatProperty.DefaultMetadata.DefaultValue));

	    public static readonly DependencyProperty MinimumProperty = 
		    DependencyProperty.Register("Minimum", typeof(double), typeof(LabeledDoubleEditBox), new PropertyMetadata(DoubleEditBox.MinimumProperty.DefaultMetadata.DefaultValue));

	    public static readonly DependencyProperty MaximumProperty = 
		    DependencyProperty.Register("Maximum", typeof(double), typeof(LabeledDoubleEditBox), new PropertyMetadata(DoubleEditBox.MaximumProperty.DefaultMetadata.DefaultValue));

	    public static readonly DependencyProperty SmallChangeProperty = 
		    DependencyProperty.Register("SmallChange", typeof(double), typeof(LabeledDoubleEditBox), new PropertyMetadata(DoubleEditBox.SmallChangeProperty.DefaultMetadata.DefaultValue));

        #endregion Variables

        #region Properties

        /// <summary>
        /// Gets or sets the visibility of the spinner arrows of the edit box
        /// </summary>
        public SpinnerVisibility SpinnerVisibility
        {
            get { return (SpinnerVisibility)GetValue(SpinnerVisibilityProperty); }
            set { SetValue(SpinnerVisibilityProperty, value); }
        }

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

        /// <summary>
        /// Format of the displayed value
        /// </summary>
        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        /// <summary>
        /// Minimum value that can be selected
        /// </summary>
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Maximum value that can be selected
        /// </summary>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// The value changed when clicking the increment or decrement arrows
        /// </summary>
        public double SmallChange
        {
            get { return (double)GetValue(SmallChangeProperty); }
            set { SetValue(SmallChangeProperty, value); }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Updates the size of the user input area
        /// </summary>
        private void UpdateInputSize()
        {
            // Only if spinner arrows are visible
            if (SpinnerVisibility == SpinnerVisibility.Visible)
            {
                // Add the width of the arrows to the label so it does not look like it's overlapped
                Thickness lblPadding = txtLabel.Padding;
                // The edit box template must be applied and must contain an element named
                // PART_Spinner. This runs only from Loaded, or from SizeChanged after load, when
                // the template exists.
                lblPadding.Right = ((FrameworkElement)txtEditBox.Template.FindName("PART_Spinner", txtEditBox)).ActualWidth;
                // Thickness is a struct, so the edited copy must be assigned back. Changing
                // lblPadding alone leaves the label untouched. The edit box's right padding then
                // becomes label width minus the label's right padding plus 5. For example, an 80
                // wide label with 20 padding gives 65.
                txtLabel.Padding = lblPadding;
            }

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
            // First sizing pass. ActualWidth reflects the last layout pass, so a later label size
            // change is handled by txtLabel_SizeChanged.
            UpdateInputSize();
        }

        /// <summary>
        /// Handles changes of the label size
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        private void txtLabel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // SizeChanged can fire during the first layout, before Loaded. OnLoaded does the first
            // update, so earlier calls are skipped while the spinner part may not be ready.
            if (this.IsLoaded)
                UpdateInputSize();
        }

        #endregion
    }
}
