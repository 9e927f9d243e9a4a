/*
 * Shows a time marker collection for editing, with commands to add and remove markers and a
 * tracked selected marker. The constructor adds one marker when the collection is empty, and the
 * remove command stays disabled while only one marker is left. Each add or remove writes an audit
 * trail entry naming the collection and the report title, then moves the selection to the new
 * marker or to a neighbour of the removed one.
 */
using MTControls.Helpers;
using MTControls.ViewModels;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// ViewModel for a time marker line collection.
    /// </summary>
    public class TimeMarkerCollectionVM : ViewModelBase<TimeMarkerCollection>
    {
        #region Private Fields

        private readonly RelayCommand _addLineCommand;
        private readonly RelayCommand _removeLineCommand;
        private TimeMarker _selectedItem;
        /// <summary>
        /// Only two label positions are offered, each mapped to its localized display text.
        /// </summary>
        private readonly Dictionary<GraphLineLabelPosition, string> _positionDisplayOptions = new Dictionary<GraphLineLabelPosition, string>()
        {
            { GraphLineLabelPosition.TopLeft, Resources.Left },
            { GraphLineLabelPosition.BottomRight, Resources.Right }
        };
        private MTReport _report;

        #endregion // Private Fields

        #region Public Properties

        /// <summary>
        /// Position options for displaying a marker label
        /// </summary>
        public Dictionary<GraphLineLabelPosition, string> PositionDisplayOptions
        {
            get { return _positionDisplayOptions; }
        }

        /// <summary>
        /// Command for adding a line.
        /// </summary>
        public RelayCommand AddLineCommand
        {
            get { return _addLineCommand; }
        }

        /// <summary>
        /// Command for removing a line.
        /// </summary>
        public RelayCommand RemoveLineCommand
        {
            get { return _removeLineCommand; }
        }

        public TimeMarker SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }


        public MTReport Report
        {
            get { return _report; }
        }
        #endregion // Public Properties

        #region Constructors and Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public TimeMarkerCollectionVM(TimeMarkerCollection item, MTReport report)
            : base(item)
        {
            // The report must be assigned before the seeding add below, because DoAdd reads its
            // StartTime and Title.
            _report = report;
            _addLineCommand = new RelayCommand(DoAdd);
            // CanRemove gates the remove command, so it is disabled when nothing is selected or
            // only one marker remains.
            _removeLineCommand = new RelayCommand(DoRemove, CanRemove);
            if (item.Markers.Count == 0)
            {
                // Seeds the first marker at the report start time; this also writes an audit entry
                // and selects that marker.
                DoAdd(null);
            }
        }

        #endregion // Constructors and Destructor

        #region Private Methods

        /// <summary>
        /// Adds a new line to the collection
        /// </summary>
        private void DoAdd(object obj)
        {
            TimeMarker newMarker = new TimeMarker();
            // The first marker starts at the report start; later markers follow the latest one in
            // time.
            if (Item.Markers.Count == 0)
            {
                newMarker.Time = _report.StartTime;
            }
            else
            {
                // Ordering by time picks the latest marker, not the one added last. For example,
                // with markers at 10:05 and then 10:00 added in that order, the new marker gets
                // 10:06.
                TimeMarker lastMarker = Item.Markers
                                .OrderBy(a => a.Time.ToUniversalTime())
                                .LastOrDefault();
                // The minute is added in UTC and the result is converted back to local time.
                newMarker.Time = lastMarker.Time.ToUniversalTime().AddMinutes(1).ToLocalTime();
            }
            // New markers take the collection's current label and time display settings.
            newMarker.DisplayLabel = Item.DisplayLabel;
            newMarker.DisplayTime = Item.DisplayTime;
            Item.Markers.Add(newMarker);

            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.AddedTimeMarkerToCollectionFormat, Item.Name, Report.Title));
            // Selecting the new marker makes it the target of the remove command.
            SelectedItem = newMarker;
        }

        /// <summary>
        /// Determines if removing a line is a valid operation
        /// </summary>
        private bool CanRemove(object obj)
        {
            // Keeps at least one marker in the collection.
            return SelectedItem != null && Item.Markers.Count > 1;
        }

        /// <summary>
        /// Removes a line from the collection
        /// </summary>
        private void DoRemove(object obj)
        {
            if (SelectedItem != null)
            {
                TimeMarker marker = SelectedItem;
                // The index is taken before removal so the marker that moves into that slot can be
                // selected.
                int removedIndex = Item.Markers.IndexOf(marker);
                Item.Markers.Remove(marker);
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.RemovedTimeMarkerFromCollectionFormat, marker.Label, Item.Name, Report.Title));
                // Falls back to the last marker when the removed one was last, was not found (-1),
                // or the list is now empty. For example, removing index 1 of three markers selects
                // the former index 2. Removing index 2 selects the new last marker.
                if (removedIndex > Item.Markers.Count - 1 || removedIndex < 0 || Item.Markers.Count == 0)
                {
                    SelectedItem = Item.Markers.LastOrDefault();
                }
                else
                {
                    SelectedItem = Item.Markers[removedIndex];
                }
            }
        }

        #endregion // Private Methods
    }
}
