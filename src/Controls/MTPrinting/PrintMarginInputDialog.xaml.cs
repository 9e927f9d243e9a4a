/*
 * Modal dialog that gathers four page margins typed in display units and exposes them as
 * MarginResult after converting them back. The constructor labels the four input boxes from
 * localized resources. One button handler converts each box through
 * DisplayUnitConverter.ConvertBack, stores the margin and sets DialogResult true. The other sets
 * DialogResult false and leaves a zero margin.
 */
using System.Windows;
using MTControls;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// Interaction logic for PrintMarginInputDialog.xaml
    /// </summary>
    public partial class PrintMarginInputDialog : Window
    {
        public PrintMarginInputDialog()
        {
            InitializeComponent();
            TopBox.Label = Properties.PrintingRes.Top;
            LeftBox.Label = Properties.PrintingRes.Left;
            BottomBox.Label = Properties.PrintingRes.Bottom;
            RightBox.Label = Properties.PrintingRes.Right;
        }

        private string _unitText;
        private Thickness _marginResult;
        /// <summary>
        /// The setter is private, and no code shown assigns a value.
        /// </summary>
        public string UnitText
        {
            get { return _unitText; }
            private set { _unitText = value; }
        }
        public Thickness MarginResult
        {
            get { return _marginResult; }
            private set { _marginResult = value; }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // An empty box counts as 0 before conversion.
            double top = DisplayUnitConverter.ConvertBack(TopBox.Value.GetValueOrDefault());
            double bottom = DisplayUnitConverter.ConvertBack(BottomBox.Value.GetValueOrDefault());
            double left = DisplayUnitConverter.ConvertBack(LeftBox.Value.GetValueOrDefault());
            double right = DisplayUnitConverter.ConvertBack(RightBox.Value.GetValueOrDefault());

            // Thickness takes its sides in left, top, right, bottom order, unlike the order the
            // values were read.
            MarginResult = new Thickness(left, top, right, bottom);
            this.DialogResult = true;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            // A cancelled dialog leaves an all-zero Thickness, so callers reading MarginResult get
            // no margin.
            MarginResult = new Thickness();
        }
    }
}
