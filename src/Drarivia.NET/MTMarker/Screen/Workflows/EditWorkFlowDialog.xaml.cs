/*
 * Code-behind for an IconlessWindow that loads its XAML layout and marks a list box item selected
 * as soon as that item gains keyboard focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Printing;
using System.Windows.Media.Animation;
using System.Windows.Input;
using VelleNix;
using VelleNix.Reports;
using MTControls;
using MTCommon;
using Microsoft.Win32;

namespace LORRIRIA.Workflows.UI
{
    /// <summary>
    /// Interaction logic for EditWorkFlowDialog.xaml
    /// </summary>
    public partial class EditWorkFlowDialog : IconlessWindow
    {
        public EditWorkFlowDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The sender is cast directly to ListBoxItem, so this handler must only be attached to
        /// ListBoxItem elements or the cast throws.
        /// </summary>
        protected void SelectCurrentItem(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((ListBoxItem)sender).IsSelected = true;
        }
    }
}
