/*
 * Dialog for editing a CoolingFlagCollection through a CoolingFlagsViewModel, with a unit picker
 * fed from the collection's unit conversions. OK closes the dialog only after the flags pass
 * validation, and a separate button can store a copy of the current flags as the default in
 * Preferences.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static VelleNix.Device;
using VelleNix.Units;
using MTControls;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Interaction logic for CoolingFlagsDialog.xaml
    /// </summary>
    public partial class CoolingFlagsDialog : IconlessWindow
    {
        public CoolingFlagsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model wraps the caller's collection itself, so edits made here change that
        /// object directly.
        /// </summary>
        public CoolingFlagsDialog(CoolingFlagCollection flags)
            : this()
        {
            comboUnit.ItemsSource = flags.Unit.AllConversions; // the units the thresholds can be given in
            FlagsVM = new CoolingFlagsViewModel(flags);
        }

        #region fields
        private bool _editingDefault = false;
        #endregion

        #region  dependency properties
        public static readonly DependencyProperty FlagsVMProperty = DependencyProperty.Register("FlagsVM", typeof(CoolingFlagsViewModel),
            typeof(IconlessWindow), new UIPropertyMetadata(null));
        #endregion

        #region dependency property accessors
        public bool EditingDefault
        {
            get
            { 
                return this._editingDefault; 
            }
            set 
            { 
                this._editingDefault = value; 
            }
        }

        public CoolingFlagsViewModel FlagsVM
        {
            get 
            { 
                return (CoolingFlagsViewModel)GetValue(FlagsVMProperty); 
            }
            set 
            { 
                SetValue(FlagsVMProperty, value); 
            }
        }
        #endregion

        #region events
        /// <summary>
        /// Setting DialogResult to true closes the window; when validation fails, a message has
        /// already been shown and the dialog stays open for correction.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Helpers.UpdateFocusedTextBox();
            if (FlagsVM.ValidateFlags())
            {
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// A deep copy is stored, so later edits in this dialog do not alter the saved default;
        /// answering No leaves Preferences untouched.
        /// </summary>
        private void btnSetDefault_Click(object sender, RoutedEventArgs e)
        {
            if(MessageBox.Show(CoolingFlagsRes.ConfirmChangeDefaultCoolingFlags,
                    CoolingFlagsRes.ChangeDefaultCoolingFlagsTitle, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                Preferences.CoolingFlags = FlagsVM.FlagCollection.DeepCopy();
        }

        /// <summary>
        /// Handles the Text Box Got Focus event to highlight text on focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Text is selected only when focus does not arrive with the left button held, so
            // tabbing in selects all while a mouse click keeps its caret placement.
            if (Mouse.LeftButton == MouseButtonState.Released)
            {
                if (sender is TextBox)
                    (sender as TextBox).SelectAll();
            }
        }
        #endregion
    }
}
