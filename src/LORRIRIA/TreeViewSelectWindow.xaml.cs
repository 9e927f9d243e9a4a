/*
 * Dialog that lets the user pick a directory from a tree of datasets and/or reports. The OK
 * handler copies the view model's current selection into SelectedDirectory and closes with true.
 * If deleted items are not allowed and the selection is a recycle directory, it shows a message
 * and keeps the dialog open. The cancel handler clears the selection and closes with false, so
 * callers read SelectedDirectory only after a true result.
 */
using VelleNix;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Properties;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for TreeViewSelectWindow.xaml
    /// </summary>
    public partial class TreeViewSelectWindow : Window
    {
        private DirectoryViewModel selectedDirectory = null;
        private DirectoriesViewModel _vm = null;
        /// <summary>
        /// Defaults to true, so recycle folders can be picked unless the caller turns this off
        /// before showing the dialog.
        /// </summary>
        private bool allowDeletedItemsSelection = true;

        public TreeViewSelectWindow(bool showDatasets, bool showReports)
        {
            InitializeComponent();
            _vm = new DirectoriesViewModel(showDatasets, showReports);
            this.DataContext = _vm;
        }

        /// <summary>
        /// Gets or sets if deleted items can be selected.
        /// </summary>
        /// <value><c>true</c> if deleted items can be selected; otherwise, <c>false</c>.</value>
        public bool AllowDeletedItemsSelection
        {
            get
            {
                return this.allowDeletedItemsSelection;
            }
            set
            {
                this.allowDeletedItemsSelection = value;
            }
        }

        /// <summary>
        /// Gets the selected directory
        /// </summary>
        /// <value>The selected directory.</value>
        public DirectoryViewModel SelectedDirectory
        {
            get { return this.selectedDirectory; }
            private set { this.selectedDirectory = value; }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DBDirectoryViewModel selectedDB = this._vm.SelectedDirectory as DBDirectoryViewModel;

            // Only database directories are checked; any other kind of selected directory is
            // accepted as is.
            if (selectedDB != null &&
                (selectedDB.Directory == MTDB.RecycleDSDirectory || selectedDB.Directory == MTDB.RecycleRPTDirectory) &&
                !this.AllowDeletedItemsSelection)
            {
                System.Windows.MessageBox.Show(LORRIRIA.Properties.Resources.DeletedItemsFoldersCannotBeSelected, LORRIRIA.Properties.Resources.CannotSelectFolder);
            }
            else
            {
                this.SelectedDirectory = this._vm.SelectedDirectory;
                // Setting DialogResult closes a window opened with ShowDialog and becomes that
                // call's return value.
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// Cancel handler that clears any earlier selection so a false result never carries a
        /// directory.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.SelectedDirectory = null;
            this.DialogResult = false;
        }
    }
}
