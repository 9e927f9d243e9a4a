/*
 * Device commands for the main window's device list, run against the devices selected in
 * lstDevices: downloading, resetting, claiming and releasing MiWi devices, firmware updates,
 * serial programming, and opening dialogs. DoDownload sorts each selected device into skip reasons
 * or an async download. Reset, download and firmware update raise the shared busyThreads counter
 * for each job they start, and device_FirmwareUpdateCompleted lowers it again for firmware
 * updates. The list's filter combines the search box, the search-field flags and the MiWi
 * ownership toggle, and RefreshDeviceView re-runs it. Calibration reminders go to the error log,
 * and _shownPopups limits them to one per device serial in a day.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Communications;
using MTCommon;
using MTCommon.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Win32;
using LORRIRIA;
using LORRIRIA.Controls;
using LORRIRIA.Security;
using LORRIRIA.Wizards;
using WPFLocalizeExtension.Engine;
using LORRIRIA.UsageStatistics;
using MTLibrary = VelleNix;
using System.Xml.Linq;
using System.Security.Cryptography.X509Certificates;
using MT.Cloud.Common;
using LORRIRIA.Properties;
using System.Drawing.Drawing2D;
using LORRIRIA.Helper_Classes;
using Microsoft.VisualBasic;
using MTControls;
using MT.Cloud.DB.API;
using Microsoft.Win32.SafeHandles;
using WPFLocalizeExtension.Extensions;
using static LORRIRIA.Utils;
using Microsoft.VisualBasic.Logging;


namespace LORRIRIA
{
	public partial class MainWindow : RibbonWindow
	{

		#region Command Event Handlers

		#region DeviceOperations

		#region Download Event Handlers

		/// <summary>
		/// Download selected device
		/// </summary>
		private void DoDownload(bool downloadAll = false)
		{
			// Each of these lists collects the display strings of devices skipped for one reason:
			// unclaimed, duplicate dataset, too fast or must-stop, and no data.
			var devices = new List<Device>();
			var dupes = new List<string>();
			var unclaimed = new List<string>();
			var fastOrBusyDevices = new List<string>();
			var noDataDevices = new List<string>();
			// OK stands for "no prompt shown". Only Cancel stops the download, and only Yes turns
			// on downloading while running.
			MessageBoxResult downloadWhileRunningResult = MessageBoxResult.OK;

			// Invoke runs this synchronously on the UI thread, so the selection is read and the
			// prompt answered before the code below continues on the calling thread.
			Dispatcher.Invoke(new Action(() =>
											 {
												 devices =
											 ((System.Windows.Controls.Primitives.MultiSelector)this.lstDevices).SelectedItems.OfType<Device>().ToList();

												 if (devices.Any(d => d.IsRunning))
												 {
													 downloadWhileRunningResult = MessageBox.Show(Properties.Resources.DownloadWhileRunningPrompt, Properties.Resources.DownloadWhileRunning, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
												 }
											 }));

			if (downloadWhileRunningResult == MessageBoxResult.Cancel)
			{
				return;
			}

			// Need to make a clone to iterate over because when we delete something in the observable collection, the selection changes before we are done iterating
			List<Device> devicesToDownload = new List<Device>(devices);

			bool downloadWhileRunning = downloadWhileRunningResult == MessageBoxResult.Yes;

			bool recentlyRefreshed = false;

			// Every selected device gets one fresh status entry before any job starts, so the
			// whole batch is registered up front. Each skip path below calls MarkDownloadComplete
			// for its device.
			var drv = new Dictionary<Device, List<DeviceDownloadStatus>>(new DeviceEqualityComparer());
			foreach (var device in devicesToDownload)
			{
				List<DeviceDownloadStatus> statuses = new List<DeviceDownloadStatus>();
				statuses.Add(new DeviceDownloadStatus());
				drv.Add(device, statuses);
			}
			batchDownloadDeviceGroups.Add(drv);

			// Checks run in a fixed order: ownership, armed start, running limits, data present,
			// duplicate in the database, and only then a download starts. The first check that
			// fails skips the device.
			foreach (Device device in devices)
			{
				recentlyRefreshed = false;

				// A MiWi device claimed by another network, or by no one, is skipped rather than
				// downloaded.
				if (device is MiWiDevice && !(device as MiWiDevice).IsMine)
				{
					unclaimed.Add(device.ToDisplayString());
					MarkDownloadComplete(device);
					continue;
				}

				// Refresh devices that are delayed armed and due to start
				if (device.IsArmed)
				{
					// Compare UTC times
					if (device.StartDate.ToUniversalTime() <= DateTime.UtcNow)
					{
						// A failed refresh is logged and the device is skipped, so one bad device
						// does not stop the rest of the batch.
						try
						{
							// Refresh to start
							device.Refresh();
						}
						catch (Exception ex)
						{
							AppendLogError(new MTDeviceError(device, string.Format(Properties.Resources.ErrorRefreshingFormat, ex.Message)));
							MarkDownloadComplete(device);
							continue;
						}

						// Remembered so the running branch below does not refresh the same device
						// a second time.
						recentlyRefreshed = true;
					}
				}

				// A running device is downloaded only if the user answered Yes to the prompt. That
				// flag is passed to the worker, and this block only filters out devices that
				// cannot be read while running.
				if (device.IsRunning)
				{
					// Devices that must be stopped to download, or that sample too fast, are not downloaded while running
					if (device.Features.RequiresStopOnDownload || device.ReadingRate.Seconds < 2)
					{
						fastOrBusyDevices.Add(device.ToDisplayString());
						MarkDownloadComplete(device); // Download job isn't added in this case so we need to manually mark it complete
						continue;
					}

					// Reading counts can change while a device runs, so HasData below is checked
					// against freshly refreshed values.
					if (!recentlyRefreshed)
					{
						// Refresh to get up to date reading counts
						try
						{
							device.Refresh();
						}
						catch (Exception ex)
						{
							AppendLogError(new MTDeviceError(device, string.Format(Properties.Resources.ErrorRefreshingFormat, ex.Message)));
							MarkDownloadComplete(device);
							continue;
						}
					}
				}

				// With downloadAll set, a device that reports no data is still downloaded.
				if (!device.HasData && !downloadAll)
				{
					noDataDevices.Add(device.ToDisplayString());
					MarkDownloadComplete(device);
					continue;
				}

				if (MTDB.CheckForDuplicateDataset(device))
				{
					dupes.Add(device.ToDisplayString());
					MarkDownloadComplete(device);
					continue;
				}

				// MiWi devices download through their own async call and do not raise busyThreads.
				// Other devices get a BackgroundWorker each and count toward busyThreads.
				if (device is MiWiDevice)
				{
					device.DownloadAsync(downloadAll);
					Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DownloadingDataFromDeviceFormat, device.SerialNumber, device.ID));
				}
				else
				{
					BackgroundWorker workerDownload = new BackgroundWorker();

					//For Connecting the method. 
					workerDownload.DoWork += new DoWorkEventHandler(this.workerDownload_DoWork);
					workerDownload.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.workerDownload_RunWorkerCompleted);
					// The DoWork handler reads this array. The caller's culture travels with it,
					// so the worker formats with the same culture as this thread.
					workerDownload.RunWorkerAsync(new object[] { device, Thread.CurrentThread.CurrentCulture, downloadWhileRunning, downloadAll });
					Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DownloadingDataFromDeviceFormat, device.SerialNumber, device.ID));
					busyThreads++;
				}
			}
			Dispatcher.Invoke(new Action(() =>
											{
											}));
		}


		/// <summary>
		/// Check to see if device has any active alarm settings 
		/// </summary>
		[Conditional("SECURE")]
		private void CheckDeviceAlarm(Device device)
		{
			// The generic "alarm" word is used only when some alarm is active but neither the low
			// nor the high flag is. A warning is added on its own. For example, low and warning
			// active give "low alarm, warning", joined with the culture's list separator plus a
			// space.
			if (device.Features.AlarmFeatures.HasAlarm)
			{
				// This is a deferred query, so each Any below scans the channels again.
				var hasAlarms = device.Channels.Where(a => { return a.HasAlarmSettings; });

				// Check if device has active alarms
				var isActive = hasAlarms.Any(a => a.AlarmSettings.Status.IsActive);

				// Check if device has LOW alarm
				var hasLow = hasAlarms.Any(a => a.AlarmSettings.Status.IsLowActive);

				// Check if device has HIGH alarm
				var hasHigh = hasAlarms.Any(a => a.AlarmSettings.Status.IsHighActive);

				// Check if device has WARN alarm
				var hasWarning = hasAlarms.Any(a => a.AlarmSettings.Status.IsWarnActive);

				List<string> m = new List<string>();

				if (!hasLow && !hasHigh && isActive)
				{
					m.Add(Properties.Resources.AlarmLowercase);
				}
				else
				{
					if (hasLow)
					{
						m.Add(Properties.Resources.LowAlarmLowercase);
					}

					if (hasHigh)
					{
						m.Add(Properties.Resources.HighAlarmLowercase);
					}
				}

				if (hasWarning)
				{
					m.Add(Properties.Resources.AlarmWarningLowercase);
				}

				// Aggregate throws on an empty sequence, so the count check also keeps the join
				// from failing when nothing is active.
				if (m.Count > 0)
				{
					Secure.WriteToAuditTrail(String.Format(AuditTrailRes.DeviceHadActiveAlarmSettingsOnDownloadFormat, 
						device.SerialNumber, 
						device.ID,
						m.Aggregate((a, b) => a + LocalizeDictionary.CurrentCulture.TextInfo.ListSeparator + " " + b)));
				}
			}
		}

		#endregion

		#region Reset Event Handlers

		private void Reset_Click(object sender, RoutedEventArgs e)
		{
			// The permission check comes before any prompt, so a user without permission is never
			// asked to confirm.
			if (!Secure.CurrentUserHasPermission(UserPermissions.Resetdevice))
			{
				MessageBox.Show(SecurityRes.NoPermissionReset);
				return;
			}
			if (((System.Windows.Controls.Primitives.MultiSelector)this.lstDevices).SelectedItems.Count > 0 && MessageBox.Show(Properties.Resources.ConfirmResetDevice, Properties.Resources.AreYouSure, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
			{
				var unclaimed = new List<string>();

				// ToArray takes a snapshot, since resets can change the selection while the loop
				// runs.
				foreach (Device device in ((System.Windows.Controls.Primitives.MultiSelector)this.lstDevices).SelectedItems.OfType<Device>().ToArray())
				{
					// Devices with zero readings are skipped, and every other device asks for its
					// password one at a time. Busy devices are passed over with no message.
					if (device.Readings != 0 && PromptPassword(device))
					{
						if (device is MiWiDevice && !(device as MiWiDevice).IsMine)
						{
							unclaimed.Add($"{device.SerialNumber} ({device.ID})");
						}
						else if (!device.IsBusy)
						{
							device.ResetAsync();
							Secure.WriteToAuditTrail(string.Format(AuditTrailRes.ResetDeviceFormat, device.SerialNumber, device.ID));
							busyThreads++;
						}
					}
				}

				// Called even when the list is empty.
				DisplayUnclaimedDevices(unclaimed);
			}
		}

		#endregion

		#region Alarm Event Handlers
		private void ManageRealtimeAlarmRules_Click(object sender, RoutedEventArgs e)
		{
			new RealtimeDialog(DialogType.Manager, this.Devices) { Owner = this }.ShowDialog();
		}
		#endregion

		#region Engineering Unit Event Handlers
		private void ManageEngineeringUnits_Click(object sender, RoutedEventArgs e)
		{
			new EngineeringUnitsDialog(this.Devices) { Owner = this }.ShowDialog();
		}

		private void cmiApplyEngineeringUnits_Click(object sender, RoutedEventArgs e)
		{
			// Only a single selected device is used. With nothing selected the command does
			// nothing.
			var device = ((System.Windows.Controls.Primitives.Selector)this.lstDevices).SelectedItem as Device;

			if (device != null)
			{
				EngineeringUnitsWizard wizard = new EngineeringUnitsWizard(device);
				wizard.Owner = this;
				wizard.ShowDialog();
			}
		}
		#endregion

		#region LCD Screenshot Event Handlers
		private void LCDScreenshot_Click(object sender, RoutedEventArgs e)
		{
			// The cast leaves null for any device that is not a Device_2000Series, so those
			// selections return silently.
			Device_2000Series device = ((System.Windows.Controls.Primitives.Selector)this.lstDevices).SelectedItem as Device_2000Series;

			if (device == null)
			{
				return;
			}

			if (!device.Features.HasDisplay)
			{
				MessageBox.Show(Properties.Resources.TheSelectedDeviceDoesNotHaveADisplay);
				return;
			}

			new LCDScreenshotDialog(device) { Owner = this }.ShowDialog();
		}

		#endregion

		#region Serial Number Event Handlers

		/// <summary>
		/// Program serial number for device that's attached.
		/// </summary>
		private void ProgramSerial_Click(object sender, RoutedEventArgs e)
		{
			Device device = ((System.Windows.Controls.Primitives.Selector)this.lstDevices).SelectedItem as Device;
			// Works only in advanced or serial-set mode. Otherwise the command returns without a
			// message.
			if (device == null || (!this.IsAdvancedModeEnabled && !this.IsSerialSetModeEnabled))
			{
				return;
			}

			InputDialog requestSerialNumber = new InputDialog(Properties.Resources.EnterSerialNumberColon, Properties.Resources.EnterSerialNumber);

			if (requestSerialNumber.ShowDialog().GetValueOrDefault())
			{
				try
				{
					// Unselect to refresh
					((System.Windows.Controls.Primitives.MultiSelector)this.lstDevices).SelectedItems.Clear();

					device.WriteSerialNumber(requestSerialNumber.Input);
				}
				catch (Exception ex)
				{
					// Critical exceptions propagate. All other write failures are shown to the
					// user and the method returns normally.
					if (ex.IsCriticalException()) throw;

					MessageBox.Show(string.Format(Properties.Resources.UnableToWriteSerialNumberFormat, ex.Message), Properties.Resources.UnableToWriteSerialNumber);
				}
			}
		}
		#endregion


        private void MonitorCommunications_Click(object sender, RoutedEventArgs e)
		{
			// A null result means the selection window was closed without a choice.
			object commStreamSelection = ComboBoxSelectionWindow.ShowDialog(MonitorStreams.Select(a => a.Stream), Properties.Resources.InterfaceMonitor, Properties.Resources.SelectAnInterfaceColon);

			if (commStreamSelection != null)
			{
				// Create our ViewModel and hand off the datacontext
				CommunicationsPacketViewModel viewModel = new CommunicationsPacketViewModel(commStreamSelection as CommStream);

				// Show, not ShowDialog, so the monitor stays open next to the main window.
				new DirectCommunicationDialog() { DataContext = viewModel }.Show();
			}
		}


		#region MiWi Event Handlers

		private void Claim_Click(object sender, RoutedEventArgs e)
		{
			// A lazy query over the selection. Count, Any and the foreach each run it again.
			var selectedDevices = ((System.Windows.Controls.Primitives.MultiSelector)lstDevices).SelectedItems.OfType<MiWiDevice>();

			if (selectedDevices.Count() > 0)
			{
				// Confirmation is asked once for the whole batch, and only if at least one device
				// belongs to another network.
				if (selectedDevices.Any(a => a.BelongsTo == MiWiDevice.enumOwner.OtherNetwork))
				{
					if (MessageBox.Show(Properties.Resources.ConfirmClaimFromSomeoneElse, Properties.Resources.DevicesAlreadyClaimed, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
					{
						return;
					}
				}
			}

			foreach (MiWiDevice device in selectedDevices)
			{
				device.Claim();
				Secure.WriteToAuditTrail(String.Format(AuditTrailRes.ClaimedDeviceFormat, device.SerialNumber, device.ID));
			}
		}

		private void Release_Click(object sender, RoutedEventArgs e)
		{
			foreach (MiWiDevice device in ((System.Windows.Controls.Primitives.MultiSelector)lstDevices).SelectedItems.OfType<MiWiDevice>())
			{
				device.Release();
				Secure.WriteToAuditTrail(String.Format(AuditTrailRes.ReleasedDeviceFormat, device.SerialNumber, device.ID));
			}
		}
		#endregion

		#region Firmware Update Event Handlers
		private void UpdateFirmwareManual_Click(object sender, RoutedEventArgs e)
		{
			Device device = ((System.Windows.Controls.Primitives.Selector)this.lstDevices).SelectedItem as Device;

			// Tech-support mode is needed in both paths. Advanced mode skips the warning below and
			// also offers an all-files filter.
			if (device == null || !this.IsTechSupportModeEnabled)
			{
				return;
			}

			OpenFileDialog fileDialog = new OpenFileDialog();

			if (IsAdvancedModeEnabled)
			{
				// varies by ADVANCED mode
				fileDialog.Filter = $"{LORRIRIA.Properties.Resources.FirmwareFilesFileFilter} (*.s*)|*.s*|{LORRIRIA.Properties.Resources.AllFilesFileFilter} (*.*)|*.*";
			}
			else
			{
				// Cancel is the default button, so pressing Enter on the warning aborts the
				// update.
				if (MessageBox.Show(Properties.Resources.FirmwareUpgradeMessage, Properties.Resources.FirmwareUpgrade, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) == MessageBoxResult.Cancel)
				{
					return;
				}
				else
				{
					fileDialog.Filter = $"{string.Format(Properties.Resources.FileFormatDisplayOrder, Properties.Resources.FirmwareFilesFileFilter, "*.s*")}";
				}
			}
			fileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
			if (fileDialog.ShowDialog().GetValueOrDefault())
			{
				FileInfo file = new FileInfo(fileDialog.FileName);
				device.FirmwareUpdateAsync(file.FullName);
				// Matched by the decrement in device_FirmwareUpdateCompleted.
				busyThreads++;
			}
		}

		private void device_FirmwareUpdateCompleted(Device sender, AsyncCompletedEventArgs e)
		{
			// The counter drops whether the update succeeded or failed. Only failures add a log
			// entry.
			busyThreads--;

			if (e.Error != null)
			{
				AppendLogError(new MTError(Properties.Resources.DeviceFirmwareUpgradeFailed, e.Error, String.Empty, e.Error.Message));
			}
		}
		#endregion
		#endregion 
		#region Device List Event Handlers

		private void FilterDevice(object sender, FilterEventArgs e)
		{
			Device device = e.Item as Device;

			if (device == null)
			{
				e.Accepted = false;
				return;
			}

			// Custom text filter
			string id = device.ID;
			string serialNumber = device.SerialNumber;
			string friendlyName = device.Name;
			string calDate = device.CalibrationDate.ToString();
			string startDate = device.StartDate.ToString();
			string readingRate = (device.ReadingRate == null) ? string.Empty : device.ReadingRate.ToString();

			string filter = this.txtSearchDevice.Text.Trim();

			// Before the combo holds a DeviceSearchOptions value, the item is left with whatever
			// Accepted value it came in with.
			if (!(this.comboDevSearchPref.Value is DeviceSearchOptions))
			{
				//Generally happens at startup
				return;
			}

			DeviceSearchOptions searchPref = (DeviceSearchOptions)this.comboDevSearchPref.Value;

			// With no flags set, the text is matched against all three fields.
			bool nonePref = searchPref == DeviceSearchOptions.None;

			// An empty filter matches every device. Otherwise at least one enabled field must
			// contain the text, ignoring case. For example, with ID|Serial set and filter "ab", a
			// serial "XAB1" matches, while a name holding "ab" does not, since Type is off. The
			// MiWi clause then hides devices that are not this network's whenever FilterMiWiMine
			// is on, and leaves all other device types alone.
			e.Accepted = ((filter == string.Empty) ||
				 (((searchPref & DeviceSearchOptions.ID) == DeviceSearchOptions.ID || nonePref) && id.Contains(filter, StringComparison.OrdinalIgnoreCase)) ||
				 (((searchPref & DeviceSearchOptions.Type) == DeviceSearchOptions.Type || nonePref) && friendlyName.Contains(filter, StringComparison.OrdinalIgnoreCase)) ||
				 (((searchPref & DeviceSearchOptions.Serial) == DeviceSearchOptions.Serial || nonePref) && serialNumber.Contains(filter, StringComparison.OrdinalIgnoreCase))) &&
				 (!(device is MiWiDevice) || !FilterMiWiMine || (FilterMiWiMine && ((MiWiDevice)device).IsMine));
		}

		private void comboDevSearchPref_ValueChanged(object sender, System.EventArgs e)
		{
			this.RefreshDeviceView();
		}

		private void DeviceSearchbox_Search(object sender, RoutedEventArgs e)
		{
			// Performed serarches are logged
			if (!string.IsNullOrWhiteSpace(txtSearchDevice.Text))
			{
				StatisticsManager.UsageStats.DeviceSearchCount++;
			}

			this.RefreshDeviceView();
		}

		#endregion

		#endregion

		#region Internal methods

		private void RefreshDeviceView()
		{
			// Refresh re-applies the view's filter and sorting, so this is how search or
			// preference changes reach the list.
			CollectionViewSource view = this.Resources["devices"] as CollectionViewSource;

			if (view != null)
			{
				if (view.View != null)
				{
					view.View.Refresh();
				}
			}
		}

		/// <summary>
		/// Several devices produce one combined log entry, and a single device gets its own entry
		/// with the due date. An empty list produces nothing.
		/// </summary>
		private void DisplayCalPopups(IList<Device> devices)
		{
			#region Cal Popup

			if (!Settings.Default.EnableCalPopup)
			{
				return;
			}

			int days = 0;

			StringBuilder sb = new StringBuilder();
			if (devices.Count > 1)
			{
				bool wasAdded = false;
				sb.AppendLine(Properties.Resources.DevicesApproachingCalibrationDatesListHeader + ":");
				foreach (Device device in devices)
				{
					if (!NeedsCalPopup(device, out days))
					{
						continue;
					}

					// A device already reported within the last day is left out. Once listed, its
					// timestamp is reset to now.
					if (_shownPopups.ContainsKey(device.SerialNumber))
					{
						TimeSpan ts = DateTime.UtcNow - _shownPopups[device.SerialNumber];
						if (ts.TotalDays <= 1)
						{
							continue;
						}
					}

					if (_shownPopups.ContainsKey(device.SerialNumber))
						_shownPopups[device.SerialNumber] = DateTime.UtcNow;
					else
						_shownPopups.Add(device.SerialNumber, DateTime.UtcNow);

					// The MTEPOCH calibration date means never calibrated. Otherwise days above 1
					// show a count, exactly 1 shows "one day", and 0 or less shows due or overdue.
					sb.AppendLine(string.Format("\t{0} ({1}) - {2}",
						device.SerialNumber, device.ID,
						device.CalibrationDate == MTLibrary.Extensions.MTEPOCH
						? Properties.Resources.NeverCalibrated
						: days > 1 ? string.Format(Properties.Resources.DaysFormat, days) : days == 1 ? Properties.Resources.OneDay : Properties.Resources.DueOrOverdue
						));
					wasAdded = true;
				}

				// An entry is logged only if at least one device passed both filters.
				if (wasAdded)
				{
					MTError error = new MTError(Properties.Resources.DevicesApproachingCalibrationDates, null, "Cal Popup", sb.ToString());
					AppendLogError(error);
				}
			}
			else if (devices.Count == 1)
			{
				if (NeedsCalPopup(devices[0], out days))
				{
					if (_shownPopups.ContainsKey(devices[0].SerialNumber))
					{
						TimeSpan ts = DateTime.UtcNow - _shownPopups[devices[0].SerialNumber];
						if (ts.TotalDays <= 1)
						{
							return;
						}
					}

					if (_shownPopups.ContainsKey(devices[0].SerialNumber))
						_shownPopups[devices[0].SerialNumber] = DateTime.UtcNow;
					else
						_shownPopups.Add(devices[0].SerialNumber, DateTime.UtcNow);

					string message = string.Empty;
					if (devices[0].CalibrationDate == MTLibrary.Extensions.MTEPOCH)
					{
						message = Properties.Resources.DeviceHasNeverBeenCalibrated;
					}
					else
					{
						// The due date is one year after calibration. A negative day count selects
						// the past-tense "was due" wording.
						string calibrationDue = devices[0].CalibrationDate.AddYears(1).ToString(Helpers.GetShortDateFormat());
						if (days < 0)
						{
							message = string.Format(Properties.Resources.CalibrationWasDueOnDateFormat, calibrationDue);
						}
						else
						{
							message = string.Format(Properties.Resources.CalibrationIsDueOnDateFormat, calibrationDue);
						}
					}
					MTError error = new MTError(string.Format(Properties.Resources.DeviceIsDueForCalibrationFormat, devices[0].SerialNumber, devices[0].ID), null, "Cal Popup", message);
					AppendLogError(error);
				}
			}

			#endregion
		}

		/// <summary>
		/// Determines if whether to DisplayCalPopup or not
		/// </summary>
		bool NeedsCalPopup(VelleNix.Device device, out int days)
		{
			days = 0;
			if (!device.Features.RequiresCalibration || !Settings.Default.EnableCalPopup)
			{
				return false;
			}

			// The due date is calibration plus one year, minus today. For example, 10.0 days left
			// with CalPopupDays set to 30 returns true with days 10. An overdue device gives a
			// negative span, which always passes. The int cast truncates toward zero, so -0.5
			// becomes 0.
			TimeSpan ts = device.CalibrationDate.AddYears(1) - DateTime.Today;
			if (ts.TotalDays <= Settings.Default.CalPopupDays)
			{
				days = (int)ts.TotalDays;
				return true;
			}

			return false;
		}
        #endregion
	}
}
