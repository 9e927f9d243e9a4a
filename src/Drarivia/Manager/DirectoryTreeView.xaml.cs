/*
 * A WPF user control that wraps a TreeView of directory view models and handles mouse, rename and
 * drag-and-drop on it. Item drag handlers first check whether the dragged data is a folder and
 * move it with CanCopyHere/CopyFolderHere. Otherwise they fall back to OnDragOver/OnDrop, which
 * handle datasets, reports and Explorer file drops; file drops are passed on through the
 * ExplorerDragImport event. _mouseDownPoint and _canDrag are set on a left press, cleared by
 * MouseEnter and MouseUp, and read by MouseMove to decide when to start a drag. SelectedItem
 * mirrors the tree's selection and is the object that gets dragged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media;
using MTCommon.Extensions;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Database;
using LORRIRIA.Security;
namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// Interaction logic for DirectoryTreeView.xaml
    /// </summary>
    public partial class DirectoryTreeView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Bubbling event raised in ViewTree_PreviewMouseDown on every left-button press inside the
        /// control.
        /// </summary>
        public static readonly RoutedEvent ActivatedEvent = EventManager.RegisterRoutedEvent("Activated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DirectoryTreeView));
        /// <summary>
        /// Direct event raised only from OnDrop for Explorer drops, carrying the .csv file paths,
        /// the existing folder paths and the target directory ID.
        /// </summary>
        public static readonly RoutedEvent ExplorerDragImportEvent = EventManager.RegisterRoutedEvent("ExplorerDragImport", RoutingStrategy.Direct, typeof(ExplorerDragImportEventHandler), typeof(DirectoryTreeView));
        public event RoutedEventHandler Activated
        {
            add { AddHandler(ActivatedEvent, value); }
            remove { RemoveHandler(ActivatedEvent, value); }
        }

        public event ExplorerDragImportEventHandler ExplorerDragImport
        {
            add { AddHandler(ExplorerDragImportEvent, value); }
            remove { RemoveHandler(ExplorerDragImportEvent, value); }
        }

        /// <summary>
        /// The files and folders passed in from OnDrop are LINQ queries, so they are only evaluated
        /// when a handler enumerates them.
        /// </summary>
        protected void RaiseExplorerDragImportEvent(IEnumerable<string> files, IEnumerable<string> folders, long id)
        {
            ExplorerDragImportEventArgs eventArgs = new ExplorerDragImportEventArgs(ExplorerDragImportEvent, files, folders, id);
            RaiseEvent(eventArgs);
        }

        public TreeView Tree { get { return ViewTree; } }
        /// <summary>
        /// Written only by ViewTree_SelectedItemChanged; nothing in this class pushes a value set
        /// here back into the tree's selection.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(DirectoryTreeView));
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        /// <summary>
        /// Position of the last left press, relative to this control; MouseMove measures drag
        /// distance from it.
        /// </summary>
        System.Windows.Vector _mouseDownPoint;
        bool _canDrag;

        public DirectoryTreeView()
        {
            InitializeComponent();
            this.DataContextChanged += DirectoryTreeView_DataContextChanged;
        }
        private void DirectoryTreeView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Expects sender to be a TreeViewItem whose Header is a DBDirectoryViewModel. Datasets and
        /// reports may only be moved, and only within the same base directory type. Explorer files
        /// may only be copied.
        /// </summary>
        protected void OnDragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DatasetPreviewViewModel)))
            {

                // The dragged payload is an object array; OfType skips any elements that are not
                // dataset previews.
                IEnumerable<DatasetPreviewViewModel> DatasetPreviews = ((object[])e.Data.GetData(typeof(DatasetPreviewViewModel))).OfType<DatasetPreviewViewModel>();
                // Only the first preview's folder is compared with the target, so the whole
                // selection is judged by its first item.
                DSDirectory oldFolder = DatasetPreviews.First().Dataset.Directory;
                Directory target = ((sender as TreeViewItem).Header as DBDirectoryViewModel).Directory;
                // Move is allowed only if all of these hold: the target is a different directory,
                // it has the same base type, no dragged dataset's ID matches the DatabaseKey of a
                // realtime dataset, the trial has not expired, and the user has MoveDeleteDatasets
                // permission.
                e.Effects =
                            (oldFolder.DirectoryID != target.DirectoryID &&
                            oldFolder.GetBaseType() == target.GetBaseType() &&
                            DatasetPreviews.All(a => !RealtimeAlarming.RealtimeDatasets.Any(b => ((VelleNix.IHaveDatabaseKey)b.Dataset).DatabaseKey == a.Dataset.DatasetID)) &&
                            !LORRIRIA.Security.Secure.IsTrialExpired && LORRIRIA.Security.Secure.CurrentUserHasPermission(LORRIRIA.Security.UserPermissions.MoveDeleteDatasets)) ?
                            DragDropEffects.Move : DragDropEffects.None;
                e.Handled = true;
            }
            else if (e.Data.GetDataPresent(typeof(ReportDBPreviewViewModel)))
            {

                RPTDirectory oldFolder = ((ReportDBPreviewViewModel)((object[])e.Data.GetData(typeof(ReportDBPreviewViewModel)))[0]).Report.Directory;
                Directory target = ((sender as TreeViewItem).Header as DBDirectoryViewModel).Directory;
                e.Effects =
                            (oldFolder.DirectoryID != target.DirectoryID &&
                            oldFolder.GetBaseType() == target.GetBaseType() &&
                            !LORRIRIA.Security.Secure.IsTrialExpired && LORRIRIA.Security.Secure.CurrentUserHasPermission(LORRIRIA.Security.UserPermissions.MoveDeleteReports)) ?
                            DragDropEffects.Move : DragDropEffects.None;
                e.Handled = true;
            }
            //External Importing
            else if(e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // File drops are refused while the trial is expired or when sender is
                // MTDB.RecycleDSDirectory.
                if ((sender == MTDB.RecycleDSDirectory) || LORRIRIA.Security.Secure.IsTrialExpired)
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                    return;
                }
                //Check for csv file types
                bool validOp = false;
                string extension = string.Empty;
                foreach (var item in e.Data.GetData(DataFormats.FileDrop) as string[])
                {
                    // A path that is a directory, or has no extension, counts as valid only if the
                    // directory exists. Any other path counts only if its lower-cased extension is
                    // ".csv". For example, with ["a.txt", "b.CSV"], a.txt adds false and b.CSV
                    // adds true, so the loop stops there with validOp true.
                    if (System.IO.Directory.Exists(item) || (extension = System.IO.Path.GetExtension(item))== string.Empty)
                        validOp |= System.IO.Directory.Exists(item);
                    else
                        validOp |= (extension.ToLower().CompareTo(".csv") == 0);
                    //Shortcircuit for bool OR operator (|)
                    if (validOp)
                        break;
                }
                // One acceptable entry is enough to show Copy; OnDrop filters out the rest later.
                if (!validOp)
                    e.Effects = DragDropEffects.None;
                else
                    e.Effects = DragDropEffects.Copy;
                e.Handled = true;
            }
        }

        

        /// <summary>
        /// Carries out a drop that OnDragOver described. Datasets go to the header's
        /// DSDirectoryViewModel and reports to its RPTDirectoryViewModel. Explorer paths are not
        /// imported here but are raised as ExplorerDragImport.
        /// </summary>
        protected void OnDrop(object sender, DragEventArgs e)
        {
            TreeViewItem parent = sender as TreeViewItem;
            if (e.Data.GetDataPresent(typeof(DatasetPreviewViewModel)))
            {
                IEnumerable<DatasetPreviewViewModel> DatasetPreviews = ((object[])e.Data.GetData(typeof(DatasetPreviewViewModel))).Cast<DatasetPreviewViewModel>();
                (parent.Header as DSDirectoryViewModel).CopyObjectsHere(DatasetPreviews);
                e.Handled = true;
            }
            else if (e.Data.GetDataPresent(typeof(ReportDBPreviewViewModel)))
            {
                IEnumerable<ReportDBPreviewViewModel> ReportDBPreviews = ((object[])e.Data.GetData(typeof(ReportDBPreviewViewModel))).Cast<ReportDBPreviewViewModel>();
                (parent.Header as RPTDirectoryViewModel).CopyObjectsHere(ReportDBPreviews);
                e.Handled = true;
            }
            //External Import
            else if(e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Paths that are neither .csv files nor existing folders are discarded. For
                // example, ["a.CSV", "notes.txt", "sub"] gives files {a.CSV} and, if sub exists,
                // folders {sub}.
                string[] droppedFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
                //files that have extensions & are csv
                var fileCollection = from e3 in droppedFiles
                                     where (System.IO.Path.HasExtension(e3) && System.IO.Path.GetExtension(e3).ToLower() == ".csv")
                                     select e3;
                var folderCollection = from e3 in droppedFiles
                                       where (System.IO.Directory.Exists(e3))
                                       select e3;
                long targetID = ((sender as TreeViewItem).Header as DBDirectoryViewModel).Directory.DirectoryID;
                this.RaiseExplorerDragImportEvent(fileCollection, folderCollection, targetID);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The highlight and adorner are cleared before anything else, so they go away even when
        /// the drop is refused.
        /// </summary>
        private void TreeViewItem_Drop(object sender, DragEventArgs e)
        {
            TreeItemVisual.SetIsDragOver(sender as TreeViewItem, false);
            DragAdornerManager.DestroyAdorner();
            // DataObject built from an object uses that object's type name as its format.
            // Type.GetType turns that name back into the dragged view model's type.
            foreach (string format in e.Data.GetFormats())
            {
                Type type = Type.GetType(format);
                if (type != null)
                {
                    if (type.IsClassOrSubclassOf(typeof(DirectoryViewModel)))
                    {
                        var dir = (DBDirectoryViewModel)e.Data.GetData(type);
                        var target = (sender as TreeViewItem).Header as DBDirectoryViewModel;
                        // A refused folder move returns without marking the event handled and
                        // without falling back to OnDrop.
                        if (!target.CanCopyHere(dir))
                            return;
                        target.CopyFolderHere(dir);
                        e.Handled = true;
                        return;
                    }
                }
            }
            // Reached only when no format resolved to a directory view model type.
            OnDrop(sender, e);
        }

        /// <summary>
        /// Sets the item's drag highlight. Folder drags get Move when CanCopyHere allows it;
        /// everything else starts at None and may be changed by OnDragOver.
        /// </summary>
        private void TreeViewItem_DragOver(object sender, DragEventArgs e)
        {
            TreeItemVisual.SetIsDragOver(sender as TreeViewItem, true);

            // Only the first format is inspected here, whereas TreeViewItem_Drop scans all
            // formats.
            Type type = Type.GetType(e.Data.GetFormats()[0]);
            if (type != null && type.IsClassOrSubclassOf(typeof(DBDirectoryViewModel)))
            {
                var currentDir = (DBDirectoryViewModel)e.Data.GetData(type);
                DirectoryViewModel targetDir = (sender as TreeViewItem).Header as DirectoryViewModel;
                e.Effects = targetDir.CanCopyHere(currentDir) == true ? DragDropEffects.Move : DragDropEffects.None;
                e.Handled = true;
            }
            else
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                if ((sender as TreeViewItem).Header is DBDirectoryViewModel) // collections from files take no drops
                    OnDragOver(sender, e);
            }

            // The drag preview is updated only for a resolvable type that the item will accept.
            // The header is passed as IAcceptDragPreviews, which is null if it does not implement
            // that interface.
            if (type != null && e.Effects != DragDropEffects.None)
            {
                var dataObject = e.Data.GetData(type);

                DragAdornerManager.Update(
                e.GetPosition(DragAdornerManager.ViewLayer), dataObject,
                (sender as TreeViewItem).Header as IAcceptDragPreviews);
            }
        }

        /// <summary>
        /// Leaving an item clears its highlight and removes the adorner; the next item's DragOver
        /// sets them again.
        /// </summary>
        private void TreeViewItem_DragLeave(object sender, DragEventArgs e)
        {
            TreeItemVisual.SetIsDragOver(sender as TreeViewItem, false);
            DragAdornerManager.DestroyAdorner();
        }

        private void ViewTree_MouseEnter(object sender, MouseEventArgs e)
        {
            // Disarms dragging, so a button already held when the pointer enters cannot start a
            // drag.
            _canDrag = false;
        }
        private void ViewTree_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed || !_canDrag || LORRIRIA.Security.Secure.IsTrialExpired) return;

            // The pointer must move farther, as a straight-line length, than the sum of the
            // system's horizontal and vertical drag thresholds. For example, if both are 4, it
            // must move more than 8 units.
            if ((((System.Windows.Vector)(e.GetPosition(this)) - _mouseDownPoint)).Length >
                SystemParameters.MinimumHorizontalDragDistance +
                SystemParameters.MinimumVerticalDragDistance)
            {
                if (SelectedItem != null)
                {
                    // The drag format becomes the selected item's type name, which
                    // TreeViewItem_DragOver and TreeViewItem_Drop resolve. DoDragDrop does not
                    // return until the drag ends.
                    System.Windows.DataObject data = new System.Windows.DataObject(SelectedItem);
                    DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Walks up the visual parents of source, not testing source itself, and returns the first
        /// TreeViewItem found, or null at the root.
        /// </summary>
        TreeViewItem GetItemFromSource(FrameworkElement source)
        {
            TreeViewItem item = null;
            if (source != null)
            {
                while (VisualTreeHelper.GetParent(source) != null)
                {
                    source = VisualTreeHelper.GetParent(source) as FrameworkElement;
                    item = source as TreeViewItem;
                    if (item != null) return item;
                }
            }
            return null;
        }

        private void ViewTree_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _canDrag = false;
            (e.OriginalSource as FrameworkElement).Focus();
        }

        /// <summary>
        /// A press with any button other than left selects the item under the pointer. A left press
        /// records the start point, arms dragging and raises Activated.
        /// </summary>
        private void ViewTree_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
            {
                HitTestResult result = VisualTreeHelper.HitTest(this, e.GetPosition(this));
                if (result != null)
                {
                    TreeViewItem Item = GetItemFromSource(result.VisualHit as FrameworkElement);
                    if (Item != null)
                    {
                        Item.IsSelected = true;
                    }
                }
            }
            else
            {
                _mouseDownPoint = (System.Windows.Vector)e.GetPosition(this);
                _canDrag = true;
                this.RaiseEvent(new RoutedEventArgs(ActivatedEvent));
            }
        }
        private void ViewTree_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            HitTestResult result = VisualTreeHelper.HitTest(this, e.GetPosition(this));
            TreeViewItem Item = GetItemFromSource(result.VisualHit as FrameworkElement);
            if (Item != null)
            {
                Item.IsSelected = true;
            }
        }

        /// <summary>
        /// Editing starts only on a single left click on an item that is already selected. The
        /// first click selects, and a later click begins renaming.
        /// </summary>
        private void EditableText_MouseDown(object sender, MouseButtonEventArgs e)
        {
            EditableText text = sender as EditableText;
            //only edit if selected
            if (Tree.SelectedItem == text.DataContext)
            {
                if (e.ClickCount == 1 && (text).IsEditable && e.ChangedButton == MouseButton.Left)
                {
                    (text).IsInEditMode = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Clears a drag highlight that could remain on an item that loses selection.
        /// </summary>
        private void TreeViewItem_Unselected(object sender, RoutedEventArgs e)
        {
            TreeViewItem Item = sender as TreeViewItem;
            if (Item != null)
            {
                TreeItemVisual.SetIsDragOver(Item, false);
                e.Handled = true;
            }
        }

        //prevents dropping in between items
        private void ViewTree_DragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
        }

        private void ViewTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Keeps the SelectedItem dependency property in step with the tree, so MouseMove drags
            // the current selection.
            SelectedItem = ViewTree.SelectedItem;
        }
    }
}
