/*
 * View model for a dialog that lists devices with readings stored in the cloud and lets the user
 * choose which to act on. The constructor starts GetSummaries, which fetches download summaries on
 * a background task and builds one CloudDeviceVM per serial number. A continuation on the UI
 * context then fills CloudDevices, sets the date range and enables the commands through
 * IsDataLoaded. UpdateReadingCounts queries the count again for each device over the chosen range.
 * Both loaders record themselves in _lastAction so Retry can rerun the most recent one, and each
 * device's IsSelected is observed to keep the three-state AllSelected in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MT.Cloud;
using MT.Cloud.Common;
using LORRIRIA.Helper_Classes;
using VelleNix;
using MTControls.Helpers;

namespace LORRIRIA.Cloud
{
    public class CloudDownloadVM : ViewModelViewServiceBase
    {
        #region Private Variables

        /// <summary>
        /// Maps each device VM built by CreateVM to its observer, so DisposeVM can unregister the
        /// IsSelected handler when the list is rebuilt.
        /// </summary>
        private Dictionary<CloudDeviceVM, PropertyObserver<CloudDeviceVM>> _vmObservers;
        
        /// <summary>
        /// Date range shown in local time; it starts as the seven days before construction and is
        /// replaced by the span of the loaded summaries.
        /// </summary>
        private DateTime _startTime, _endTime;
        private string _status;
        private bool _isDataLoaded, _isRetryVisible;
        private readonly string _dateTimeFormat;

        /// <summary>
        /// True when every device is selected, false when none is, null when the selection is
        /// mixed; see UpdateAllSelected.
        /// </summary>
        private bool? _allSelected;
        /// <summary>
        /// Starts false, so the dialog opens in the mode that downloads cloud readings, as
        /// described on ShouldDownload.
        /// </summary>
        private bool? _shouldDownload = false;
        /// <summary>
        /// Holds whichever of GetSummaries or UpdateReadingCounts ran last; RetryLastAction invokes
        /// it again.
        /// </summary>
        private Action _lastAction;

        #endregion

        #region Commands

        private readonly RelayCommand _okCommand, _selectAllCommand, _updateCommand, _toggleSelectAllCommand, _retryCommand;

        #endregion // Commands

        #region Private ObservableCollections

        private readonly System.Collections.ObjectModel.ObservableCollection<CloudDeviceVM> _cloudDevices;

        #endregion // Private ObservableCollections

        #region Constructor

        public CloudDownloadVM(ViewService service) : base(service)
        {
            _vmObservers = new Dictionary<CloudDeviceVM, PropertyObserver<CloudDeviceVM>>();
            _cloudDevices = new System.Collections.ObjectModel.ObservableCollection<CloudDeviceVM>();
            _dateTimeFormat = Helpers.GetDateTimeFormat();

            _endTime = DateTime.Now;
            _startTime = _endTime.AddDays(-7);

            // OK, update and reload are enabled only while IsDataLoaded is true, so they stay
            // disabled during a background load or after a failure; toggle and retry have no
            // condition.
            _okCommand = new RelayCommand(_ => Close(), _ => IsDataLoaded);
            _updateCommand = new RelayCommand(_ => UpdateReadingCounts(), _ => IsDataLoaded);
            _selectAllCommand = new RelayCommand(_ => GetSummaries(), _ => IsDataLoaded);
            _toggleSelectAllCommand = new RelayCommand(_ => ToggleSelectAll());
            _retryCommand = new RelayCommand(_ => RetryLastAction());

            // Continuations use TaskScheduler.FromCurrentSynchronizationContext, captured inside
            // this call, so the view model must be constructed on a thread with a synchronization
            // context such as the UI thread, or that call throws.
            GetSummaries();
        }

        #endregion // Constructor

        #region Public Properties

        public System.Collections.ObjectModel.ObservableCollection<CloudDeviceVM> CloudDevices => _cloudDevices;

        public string DateTimeFormat => _dateTimeFormat;

        #endregion // Public Properties

        #region Commands

        public RelayCommand OkCommand => _okCommand;

        public RelayCommand SelectAllCommand => _selectAllCommand;

        public RelayCommand UpdateCommand => _updateCommand;

        public RelayCommand ToggleSelectAllCommand => _toggleSelectAllCommand;

        public RelayCommand RetryCommand => _retryCommand;

        #endregion // Commands

        #region Public (UI-bound) Properties

        public string Status
        {
            get => _status;
            set
            {
                if (Equals(_status, value)) return;

                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        public bool IsDataLoaded
        {
            get => _isDataLoaded;
            set
            {
                if (Equals(_isDataLoaded, value)) return;

                _isDataLoaded = value;
                OnPropertyChanged(nameof(IsDataLoaded));
            }
        }

        public DateTime StartTime
        {
            get => _startTime;
            set
            {
                if (Equals(_startTime, value)) return;

                _startTime = value;
                OnPropertyChanged(nameof(StartTime));
            }
        }

        public DateTime EndTime
        {
            get => _endTime;
            set
            {
                if (Equals(_endTime, value)) return;

                _endTime = value;
                OnPropertyChanged(nameof(EndTime));
            }
        }

        public bool IsRetryVisible
        {
            get => _isRetryVisible;
            set
            {
                if (Equals(_isRetryVisible, value)) return;

                _isRetryVisible = value;
                OnPropertyChanged(nameof(IsRetryVisible));
            }
        }

        public bool? AllSelected
        {
            get => _allSelected;
            set
            {
                if (Equals(_allSelected, value)) return;

                _allSelected = value;
                OnPropertyChanged(nameof(AllSelected));
            }
        }

        /// <summary>
        /// Whether the selected loggers are downloaded and their readings uploaded, instead of their cloud readings downloaded, when the dialog closes.
        /// </summary>
        public bool? ShouldDownload
        {
            get => _shouldDownload;
            set
            {
                if (Equals(_shouldDownload, value)) return;

                _shouldDownload = value;
                OnPropertyChanged(nameof(ShouldDownload));
            }
        }

        #endregion // Public (UI-bound) Properties

        #region Action Methods

        // Close the dialog with a positive result for the view.
        private void Close()
        {
            // At least one selected device must also have readings; a selection made up only of
            // zero-reading devices shows the message and keeps the dialog open.
            var anySelected = CloudDevices.Any(a => a.IsSelected && a.Readings > 0);
            if (!anySelected)
            {
                ViewService.ShowMessage(LORRIRIA.Properties.Resources.NoDataSelectedMessage, LORRIRIA.Properties.Resources.NoDataSelectedTitle);
                return;
            }

            // Tell the framework to signal the view to close.
            ViewService.Close(true);
        }

        private void GetSummaries()
        {
            // Recorded first so that Retry repeats this load even when this run fails.
            _lastAction = GetSummaries;

            var latestTime = DateTime.UtcNow;
            var earliestTime = latestTime.AddDays(-7);

            var deviceVMs = new List<CloudDeviceVM>();
            IEnumerable<MT.Cloud.DB.API.ApiData.DownloadableDataSeries> summaries = null;
            var result = CloudResult.Success;

            Status = LORRIRIA.Properties.Resources.LoadingEllipsis;
            IsDataLoaded = false;

            // Observers of the old VMs are unhooked before clearing, so removed devices no longer
            // trigger UpdateAllSelected.
            foreach (var vm in CloudDevices)
            {
                DisposeVM(vm);
            }

            CloudDevices.Clear();
            
            // The task writes result, summaries and deviceVMs as captured locals. The continuation
            // reads them only after the task has finished, and it runs on the UI context so that
            // bound properties and CloudDevices change there.
            Task.Factory.StartNew(() =>
                {
                    result = CloudManager.Manager.GetDataDownloadSummary(out summaries);

                    if (result.IsSuccess())
                    {
                        if (summaries != null && summaries.Any())
                        {
                            earliestTime = summaries.Min(a => a.OldestTimestamp);
                            latestTime = summaries.Max(a => a.NewestTimestamp);
                            
                            // Several series for one serial number merge into one row. For
                            // example, two series for one serial with 100 and 50 readings give a
                            // single row with 150 readings.
                            foreach (var group in summaries.GroupBy(a => a.SerialNum))
                            {
                                // The model and configuration come from the series with the newest
                                // NewestTimestamp; on a tie the later series in the group wins.
                                var latestSummary = group.Aggregate((a, b) => a.NewestTimestamp > b.NewestTimestamp ? a : b);
                                
                                var device = Device.CreateVirtualDevice(latestSummary.ModelBytes, latestSummary.ConfigBytes);
                                device.SerialNumber = group.Key;
                                var readings = group.Sum(a => a.NumReadings);
                                
                                var deviceVM = CreateVM(device, readings);
                                deviceVMs.Add(deviceVM);
                            }
                        }
                    }
                })
                .ContinueWith(t =>
                {
                    // On failure TaskSuccess has already set Status and shown Retry. IsDataLoaded
                    // stays false, so the guarded commands stay disabled until a retry succeeds.
                    if (!TaskSuccess(t, result)) return;

                    // A successful call that returns no series leaves the list empty and
                    // IsDataLoaded false, with only this message shown.
                    if (summaries == null || !summaries.Any())
                    {
                        Status = LORRIRIA.Properties.Resources.NoDataToDownload;
                        return;
                    }

                    foreach (var deviceVM in deviceVMs)
                    {
                        CloudDevices.Add(deviceVM);
                    }

                    // Summary timestamps are converted to local time for the pickers;
                    // UpdateReadingCounts converts them back to UTC.
                    StartTime = earliestTime.ToLocalTime();
                    EndTime = latestTime.ToLocalTime();

                    AllSelected = true;
                    IsDataLoaded = true;
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void UpdateReadingCounts()
        {
            _lastAction = UpdateReadingCounts;

            var vmCopies = CloudDevices;
            CloudResult result = CloudResult.Success;
            // The pickers hold local times, while the count query is given UTC, matching the
            // summaries.
            var startTime = StartTime.ToUniversalTime();
            var endTime = EndTime.ToUniversalTime();

            Status = LORRIRIA.Properties.Resources.LoadingEllipsis;
            IsDataLoaded = false;

            Task.Factory.StartNew(() =>
                {
                    foreach (var vm in vmCopies)
                    {
                        // result is shared with the continuation. The first failed query ends the
                        // loop, and devices not yet reached keep their old counts while that
                        // failure is reported.
                        result = CloudManager.Manager.GetDataDownloadCount(vm.SerialNumber, startTime, endTime, out var readingsCount);

                        if (!result.IsSuccess()) return;

                        // The blocking Invoke on the parent's dispatcher applies each count on the
                        // UI thread before the loop moves on to the next device.
                        ViewService.Parent.Dispatcher.Invoke(new Action(() =>
                        {
                            vm.UpdateReadings(readingsCount);
                        }));
                    }
                })
                .ContinueWith(t =>
                {
                    // Success enables the guarded commands again, and failure leaves them disabled
                    // with Retry shown. InvalidateRequerySuggested makes WPF re-check CanExecute
                    // now that IsDataLoaded has changed.
                    IsDataLoaded = TaskSuccess(t, result);
                    System.Windows.Input.CommandManager.InvalidateRequerySuggested();
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private bool TaskSuccess(Task t, CloudResult result)
        {
            // An exception on the task takes precedence over the result code, and Status shows the
            // message returned by GetInnerMessage.
            if (t.IsFaulted)
            {
                Status = t.Exception.GetInnerMessage();
                IsRetryVisible = true;
                return false;
            }
            
            // A failing result code without an exception shows the connection message with the
            // code appended.
            if (!result.IsSuccess())
            {
                Status = LORRIRIA.Properties.CloudRes.CannotConnect.AddCloudResultCode(result);
                IsRetryVisible = true;
                return false;
            }

            IsRetryVisible = false;
            return true;
        }

        private CloudDeviceVM CreateVM(Device device, int readings)
        {
            var vm = new CloudDeviceVM(device, readings);

            // Each selection change on a device recomputes AllSelected.
            var observer = new PropertyObserver<CloudDeviceVM>(vm)
                .RegisterHandler(a => a.IsSelected, _ => UpdateAllSelected());

            _vmObservers.Add(vm, observer);

            return vm;
        }

        private void DisposeVM(CloudDeviceVM vm)
        {
            // A VM with no registered observer is ignored.
            if (_vmObservers.TryGetValue(vm, out var observer))
            {
                observer.UnregisterHandler(a => a.IsSelected);
            }
        }

        private void UpdateAllSelected()
        {
            // With an empty list both All checks are true, and the first one wins, giving true.
            // With three devices of which two are selected, the result is null.
            if (CloudDevices.All(a => a.IsSelected)) AllSelected = true;
            else if (CloudDevices.All(a => !a.IsSelected)) AllSelected = false;
            else AllSelected = null;
        }

        private void ToggleSelectAll()
        {
            // Read once before the loop, because each IsSelected change runs UpdateAllSelected and
            // sets AllSelected to null partway through. True selects every device, while false or
            // null clears them all.
            var select = AllSelected ?? false;
            foreach (var device in CloudDevices)
            {
                device.IsSelected = select;
            }
        }

        private void RetryLastAction()
        {
            IsRetryVisible = false;
            // Does nothing if no action has been recorded.
            _lastAction?.Invoke();
        }

        #endregion // Action Methods
    }

}
