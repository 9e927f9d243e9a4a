/*
 * Code-behind for a control that lists a report's channel view states in GraphItems, grouped by
 * ChannelHeaderText, and handles showing, hiding, removing and selecting them. Each DataContext
 * change resets the grouping and moves two listeners to the new report's Children: a
 * PropertyObserver on HeaderMode and a CollectionChanged handler, both of which refresh the list's
 * default collection view. The routed commands registered in the constructor are mostly gated on
 * the report being unlocked and editable and on Secure.IsTrialExpired. Every visibility change and
 * every removal is written to the audit trail through Secure.
 */
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Docking.Primitives;
using VelleNix.Units;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for GraphControlWindow.xaml
    /// </summary>
    public partial class GraphControlWindow : UserControl
    {
        public GraphControlWindow()
        {
            InitializeComponent();
            // The grouping and listeners must follow whichever report is bound, so they are
            // rebuilt on every DataContext change rather than once at construction.
            DataContextChanged += GraphControlWindow_DataContextChanged;
            // Bindings on the control itself let these report commands run from any element inside
            // it that raises them.
            CommandBindings.Add(new CommandBinding(ReportCommands.ToggleChannelVisibility, ToggleVisible_Executed, ToggleVisible_CanExecute));
            CommandBindings.Add(new CommandBinding(ReportCommands.ManageMathChannels, ManageMathChannelsCommand_Executed, ManageMathChannelsCommand_CanExecute));
            CommandBindings.Add(new CommandBinding(ReportCommands.RemoveChannel, RemoveChannelCommand_Executed, RemoveChannelCommand_CanExecute));
            CommandBindings.Add(new CommandBinding(ReportCommands.SelectLikeChannels, SelectLikeChannelsCommand_Executed, SelectLikeChannelsCommand_CanExecute));
            CommandBindings.Add(new CommandBinding(ReportCommands.ReportDeviceProperties, ReportDevicePropertiesCommand_Executed, ReportDevicePropertiesCommand_CanExecute));
        }

        /// <summary>
        /// Watches HeaderMode on the current report's Children; it is kept so its handler can be
        /// unregistered when another report is bound.
        /// </summary>
        private PropertyObserver<DataViewChildrenCollection> _observer;

        private void GraphControlWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var view = GraphItems.Items;
            if (view != null)
            {
                // Clearing first keeps repeated DataContext changes from stacking duplicate group
                // descriptions.
                view.GroupDescriptions.Clear();
                view.GroupDescriptions.Add(new PropertyGroupDescription("ChannelHeaderText"));
            }

            ResetObserver();
        }

        /// <summary>
        /// Detaches from the previous report before attaching to the new one, so an old report's
        /// changes no longer refresh this control's list.
        /// </summary>
        private void ResetObserver()
        {
            if (_observer != null)
                _observer.UnregisterHandler(val => val.HeaderMode);

            if (DataContext != null && DataContext is MTReport)
            {
                _observer = new PropertyObserver<DataViewChildrenCollection>((DataContext as MTReport).Children);
                // Header text depends on HeaderMode, so a mode change refreshes the view to
                // rebuild the groups.
                _observer.RegisterHandler(val => val.HeaderMode, val => CollectionViewSource.GetDefaultView(GraphItems.ItemsSource).Refresh());
            }

            if (_children != null)
                _children.CollectionChanged -= Children_CollectionChanged;
            // When DataContext is not an MTReport this becomes null and no CollectionChanged
            // handler is attached.
            _children = (DataContext as MTReport)?.Children;
            if (_children != null)
                _children.CollectionChanged += Children_CollectionChanged;
        }

        /// <summary>
        /// Held so the handler can be removed from the exact collection it was added to.
        /// </summary>
        private DataViewChildrenCollection _children;

        /// <summary>A group's box is worked out again when channels join or leave its group.</summary>
        private void Children_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Defers the refresh to a later dispatcher pass, after the collection change has been
            // handled; the null check covers an unset ItemsSource, for which GetDefaultView
            // returns null.
            Dispatcher.BeginInvoke(new Action(() => CollectionViewSource.GetDefaultView(GraphItems.ItemsSource)?.Refresh()));
        }

        private void RowCheckBox_Click(object sender, RoutedEventArgs e)
        {
            var report = DataContext as MTReport;

            var children = report.Children.Where(a => a.IsSelected);
            // The clicked row's view state supplies the value, so one click applies it to every
            // selected child, not just the clicked row.
            var viewState = (e.OriginalSource as FrameworkElement).DataContext as ViewStateBase;

            foreach (var child in children)
            {
                child.Visible = viewState.Visible;
                WriteVisibilityToggleToAuditTrail(child.Visible, child.Title, report.Title);
            }

            // Refreshes the view so the grouping reflects the new visibility, then returns focus
            // to the list.
            CollectionViewSource.GetDefaultView(GraphItems.ItemsSource).Refresh();
            GraphItems.Focus();
        }

        private void HeaderCheckBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var report = DataContext as MTReport;
            // Marking the preview event handled stops the header checkbox from toggling while the
            // trial has expired or the report is locked or read-only.
            if (Secure.IsTrialExpired || report.IsLocked || report.IsReadOnly)
                e.Handled = true;
        }

        private void HeaderCheckBox_Click(object sender, RoutedEventArgs e)
        {
            var report = DataContext as MTReport;
            var checkbox = sender as CheckBox;
            var value = checkbox.IsChecked.GetValueOrDefault();
            // The checkbox Tag holds a group's header text; the channels whose ChannelHeaderText
            // equals it are the members of that group.
            var headerText = checkbox.Tag.ToString();
            var children = report.Children.Where(a => a.ChannelHeaderText == headerText);

            // When hiding, the group's members are walked last to first; when showing, first to
            // last.
            if (!value)
                children = children.Reverse();

            foreach (var child in children)
            {
                child.Visible = value;
                WriteVisibilityToggleToAuditTrail(child.Visible, child.Title, report.Title);
            }

            GraphItems.Focus();
        }

        private void ToggleVisible_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var report = DataContext as MTReport;
            // Enabled only when at least one child is selected and the report is neither locked
            // nor read-only.
            e.CanExecute = report != null
                && report.Children != null
                && report.Children.Any(a => a.IsSelected)
                && !report.IsLocked
                && !report.IsReadOnly;
        }

        private void ToggleVisible_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var report = DataContext as MTReport;

            var firstChild = report.Children.FirstOrDefault(a => a.IsSelected);
            if (firstChild != null)
            {
                // The first selected child decides the outcome: if it is visible, every selected
                // child becomes hidden, whatever each one's own state was, and the other way
                // round.
                var allVisible = firstChild.Visible;
                foreach (var child in report.Children.Where(a => a.IsSelected))
                {
                    child.Visible = !allVisible;
                    WriteVisibilityToggleToAuditTrail(child.Visible, child.Title, report.Title);
                }
            }
        }

        private void ManageMathChannelsCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var report = DataContext as MTReport;
            // Also requires GraphItems to hold at least one item.
            e.CanExecute = report != null
                && !report.IsLocked
                && !report.IsReadOnly
                && !Secure.IsTrialExpired && GraphItems.HasItems;
        }

        private void ManageMathChannelsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MathChannelProperties msd = new MathChannelProperties(DataContext as MTReport);
            var result = msd.ShowDialog();
        }

        private void RemoveChannelCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var report = DataContext as MTReport;
            bool canExecute = report != null
                && report.Children != null
                && !report.IsLocked
                && !report.IsReadOnly
                && !Secure.IsTrialExpired;
            if (canExecute)
            {
                // Only dataset view states are counted. Example: with 3 dataset channels,
                // selecting all 3 disables removal, while selecting 2 enables it.
                int channels = report.Children.OfType<DatasetViewState>().Count();
                int selectedChannels = report.Children.SelectedItems.OfType<DatasetViewState>().Count();
                canExecute = report.Children.SelectedItems.Length > 0 && selectedChannels < channels;
            }
            e.CanExecute = canExecute;
        }

        private void RemoveChannelCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var report = DataContext as MTReport;
            var children = report.Children;

            // An empty collection leaves nothing to remove.
            if (children.Count < 1)
                return;

            // Don't let them remove the last channel
            if (children.Count == 1 || children.SelectedItems.Length == children.Count)
            {
                MessageBox.Show(Properties.Resources.ReportMustContainAtLeastOneChannel, Properties.Resources.CannotRemoveChannel, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Taking a snapshot before RemoveMany keeps the removed children and their titles
            // available for the audit entries after the selection has changed.
            ViewStateBase[] selectedChildren = children.SelectedItems.ToArray();
            children.RemoveMany(selectedChildren);

            foreach (var child in selectedChildren)
                Secure.WriteToAuditTrail(String.Format(AuditTrailRes.RemovedChannelFromReportFormat, child.Title, report.Title));
        }

        private void SelectLikeChannelsCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var report = DataContext as MTReport;
            // Requires more than one child, at least one unselected child, and a dataset view
            // state as the command parameter that serves as the template.
            e.CanExecute = report != null
                    && !report.IsLocked
                    && !report.IsReadOnly
                    && report.Children != null
                    && report.Children.Count > 1
                    && report.Children.SelectedItems.Length != report.Children.Count
                    && (e.Parameter is DatasetViewState)
                    && !Secure.IsTrialExpired;
        }

        private void SelectLikeChannelsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var report = DataContext as MTReport;
            var dsvs = e.Parameter as DatasetViewState;
            // Selects every dataset channel whose sensor unit Type matches the parameter's,
            // including the parameter itself; children that are already selected stay selected.
            foreach (DatasetViewState channel in report.Children.OfType<DatasetViewState>().Where(a => a.Channel.SensorUnit.Type == dsvs.Channel.SensorUnit.Type))
                channel.IsSelected = true;
        }

        private void EditableText_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var report = DataContext as MTReport;
            // Editing starts only on the row that is already selected, so the first click selects
            // a row and a later click edits it; locked, read-only or expired states block editing.
            if (GraphItems.SelectedItem != ((sender as FrameworkElement).DataContext) ||
                Secure.IsTrialExpired || report.IsLocked || report.IsReadOnly)
            {
                return;
            }

            // Only single left clicks open edit mode, and handling the event stops further
            // processing of that click.
            if (e.ClickCount == 1 && e.ChangedButton == MouseButton.Left)
            {
                (sender as EditableText).IsInEditMode = true;
                e.Handled = true;
            }
        }

        private void CheckBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var report = DataContext as MTReport;
            if (Secure.IsTrialExpired || report.IsLocked || report.IsReadOnly)
            {
                e.Handled = true;
                return;
            }

            // Without Shift or Ctrl the selection is cleared first, so a plain click selects only
            // this row; with either modifier the row is added to the existing selection.
            if (!((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                && !((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                foreach (ViewStateBase dsvs in (DataContext as MTReport).Children)
                    dsvs.IsSelected = false;
            }

            FrameworkElement element = sender as FrameworkElement;
            DatasetViewState o = (element as FrameworkElement)?.DataContext as DatasetViewState;
            // Only a dataset view state is selected here; any other row kind is left unselected.
            if (o != null)
                o.IsSelected = true;
        }

        private void ReportDevicePropertiesCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var dc = DataContext as MTReport;
            // Enabled only when every selected item is a dataset view state and all of them share
            // one Dataset; an empty selection forms zero groups and so keeps the command disabled.
            e.CanExecute = GraphItems.SelectedItems.OfType<ViewStateBase>().All(a => a is DatasetViewState)
                && GraphItems.SelectedItems.Cast<DatasetViewState>().GroupBy(a => a.Dataset).Count() == 1
                && !Secure.IsTrialExpired;
        }

        private void ReportDevicePropertiesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var report = DataContext as MTReport;
            if (report.Children.Count < 1)
                return;

            // Works from the collection's single SelectedItem and opens a modal dialog for its
            // dataset's device, owned by the application's main window.
            if (!(report.Children.SelectedItem is DatasetViewState))
                return;

            var dataDialog = new DevicePropertiesDialog((report.Children.SelectedItem as DatasetViewState).Dataset.Device);
            dataDialog.Owner = Application.Current.MainWindow;
            dataDialog.ShowDialog();
        }

        private void GraphItems_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var report = DataContext as MTReport;
            if (report == null)
                return;

            // A left click in the list resets every child's SelectedIndex to -1.
            foreach (var child in report.Children)
                child.SelectedIndex = -1;
        }

        private void WriteVisibilityToggleToAuditTrail(bool visible, string channelName, string reportTitle)
        {
            // Chooses the message by the new state, with the unhid format for true and the hid
            // format for false; the channel name and the report title are the first and second
            // format arguments.
            var format = visible ? AuditTrailRes.UnhidChannelInReportFormat : AuditTrailRes.HidChannelInReportFormat;
            Secure.WriteToAuditTrail(String.Format(format, channelName, reportTitle));
        }
    }
}
