/*
 * Code-behind for a dialog that lists the items of an add/remove view model. On load it can
 * trigger an initial add and then focuses the first list entry; the Close button disposes the data
 * context before closing.
 */
using System;
using System.Windows;

using MTControls;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Interaction logic for ItemManagementDialog.xaml
    /// </summary>
    public partial class ItemManagementDialog : IconlessWindow
    {
        public ItemManagementDialog()
        {
            InitializeComponent();
        }

        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            var context = DataContext as IAddRemove;
            // The window is passed as the command parameter so the add selection dialog can use it
            // as its owner.
            if (context != null && context.AddOnLoad)
                context.AddCommand.Execute(this);

            if(lst.HasItems)
            {
                var firstItem = lst.ItemContainerGenerator.ContainerFromIndex(0) as System.Windows.Controls.ListBoxItem;
                if (firstItem != null)
                    firstItem.Focus();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            var disposable = DataContext as IDisposable;
            if(disposable != null)
                disposable.Dispose();

            this.Close();
        }
    }
}
