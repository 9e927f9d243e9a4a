using System;
using System.Linq;
using System.Windows;
using LORRIRIA.Security;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// The graph's context menu commands for its value lines, time markers and scrolling.
    /// </summary>
    public partial class MTGraph
    {
        /// <summary>
        /// Marks the graph changed by the current user, which drops its signature, as its other changes do.
        /// </summary>
        internal void MarkChangedByUser()
        {
            UpdateLastUser();
        }

        /// <summary>
        /// A graph of a file of the earlier program: shown, not changed, as the first commit's constructor for those files makes one.
        /// </summary>
        internal static MTGraph FromLegacyFile(VelleNix.Dataset dataset, string title)
        {
            var graph = new MTGraph(dataset);
            if (!string.IsNullOrWhiteSpace(title))
                graph.Title = title;
            graph.IsReadOnly = true;
            graph.Modified = false;
            return graph;
        }

        private bool CanAccessLineOptions(object parameter)
        {
            return !IsLocked && !IsReadOnly && !Secure.IsTrialExpired;
        }

        private void ToggleLineCommand_Executed(object parameter)
        {
            var line = parameter as ValueLine;
            if (line != null)
                line.IsUserVisible = !line.IsUserVisible;
        }

        private void ToggleTimeMarkerCollectionCommand_Executed(object parameter)
        {
            var collection = parameter as TimeMarkerCollection;
            if (collection != null)
                collection.IsVisible = !collection.IsVisible;
        }

        private void ToggleHorizontalAutoscrollCommand_Executed(object parameter)
        {
            if (IsHorizontalAutoscrolling)
                DisableHorizontalAutoscrolling();
            else
                EnableHorizontalAutoscrolling();
        }

        private void AddValueLineCommand_Executed(object parameter)
        {
            ShowItemManagement(new ValueLinePropertiesVM(this) { AddOnLoad = true });
        }

        private void ManageLinesCommand_Executed(object parameter)
        {
            ShowItemManagement(new ValueLinePropertiesVM(this));
        }

        private void AddTimeMarkerCollectionCommand_Executed(object parameter)
        {
            ShowItemManagement(new TimeMarkerCollectionManagementVM(this) { AddOnLoad = true });
        }

        private void ManageTimeMarkerCollectionsCommand_Executed(object parameter)
        {
            ShowItemManagement(new TimeMarkerCollectionManagementVM(this));
        }

        private void ShowItemManagement(IDisposable viewModel)
        {
            var open = Application.Current.Windows.OfType<ItemManagementDialog>().FirstOrDefault(a => a.DataContext?.GetType() == viewModel.GetType()
                && ((a.DataContext as ValueLinePropertiesVM)?.Report ?? (a.DataContext as TimeMarkerCollectionManagementVM)?.Report) == this);
            if (open != null) // one a graph; a second would not see the first's changes
            {
                viewModel.Dispose();
                open.Activate();
                if ((viewModel as IAddRemove)?.AddOnLoad == true) // Add… adds to the open one, as it adds to a new one when it loads
                    (open.DataContext as IAddRemove)?.AddCommand.Execute(open);
                return;
            }
            var dialog = new ItemManagementDialog { DataContext = viewModel, Owner = Application.Current.MainWindow };
            dialog.Closed += (s, e) => viewModel.Dispose();
            dialog.Show();
        }

        /// <summary>
        /// The label of a time on the time axis.
        /// </summary>
        private static string GetTimeBaseString(string timeBase, string timeDateFormat, DataGraphProvider provider, DateTime time)
        {
            return string.Format(timeDateFormat, time);
        }
    }
}
