using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Ribbon;
using Microsoft.Win32;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Graph;
using VelleNix;
using LORRIRIA.Cloud;
using MT.Cloud.Common;
using LORRIRIA.Exporters;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Security;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Docking;
using System.Security.Cryptography;
using ActiproSoftware.Windows.Data;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using CloudRes = LORRIRIA.Properties.CloudRes;

namespace LORRIRIA
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : RibbonWindow
	{
		/// <summary>
		/// Returning early on cancellation or a cloud error skips the checklist and import queue at
		/// the end, so nothing from this run is queued.
		/// </summary>
		private void DownloadCloudDevices(object sender, CloudDeviceVM[] deviceInfos, DateTime startTimeUtc, DateTime endTimeUtc, List<Dataset> downloadedDatasets, Dictionary<Device, List<DeviceDownloadStatus>> deviceChecklist, ref CloudResult result)
		{
			var worker = sender as BackgroundWorker;
			int totalDownloadCount = deviceInfos.Length;
			int currentDownloadCount = 0;

			// Integer percentage of devices handled; with 3 devices it reports 33, 66 and 100.
			Action reportProgressAction = delegate
			{
				int progress = (++currentDownloadCount * 100) / totalDownloadCount;
				worker.ReportProgress(progress);
			};

			foreach (CloudDeviceVM deviceInfo in deviceInfos)
			{
				if (worker.CancellationPending)
				{
					return;
				}

				var completedData = new List<Tuple<Device, DataDownloadSeries>>();
				IEnumerable<DataDownloadSeries> data;

				result = CloudManager.Manager.GetDataDownload(deviceInfo.SerialNumber, startTimeUtc, endTimeUtc, out data);

				if (!HandleGenericCloudResult(result, true))
				{
					DebugOut.WriteLine(nameof(DownloadCloudDevices), "", deviceInfo.SerialNumber, result);
					return;
				}

				// Empty series are dropped because the Min and First calls below need at least one
				// reading.
				data = data.Where(pr => pr.Readings.Count > 0).ToList();

				if (!data.Any())
				{
					DebugOut.WriteLine(nameof(DownloadCloudDevices), "", deviceInfo.SerialNumber);
					reportProgressAction();
					continue;
				}

				DateTime minTimestamp = data.Min(@add => @add.Readings.Min(e => e.Timestamp));
				long realtimeDatasetDBKey = -1;

				var realTimeDataset = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(pr => pr.Dataset.Device.SerialNumber.Equals(deviceInfo.SerialNumber));
				if (realTimeDataset != null)
				{
					realtimeDatasetDBKey = realTimeDataset.Dataset.DatabaseKey;
				}

				var localDatasets = MTDB.GetDatasets(deviceInfo.SerialNumber, minTimestamp, realtimeDatasetDBKey);

				// The realtime dataset's readings count as already present, so they are not
				// downloaded again.
				if (realTimeDataset != null)
				{
					localDatasets = localDatasets.Concat(new Dataset[] { realTimeDataset.Dataset });
				}

				// Local timestamps are converted to UTC to match the cloud timestamps they are
				// compared with.
				List<DateTime> existingTimestamps = localDatasets.SelectMany(dev => dev.Readings.Select(e => e.TimeStamp.ToUniversalTime())).Distinct().ToList();

				List<DataDownloadSeries> db = data.Where(m => m.Readings.Any(e => !existingTimestamps.Contains(e.Timestamp))).ToList();

				// If any series has no new reading, the whole device is skipped and logged, even
				// when other series have new data.
				if (db.Count() != data.Count())
				{
					string batchName = String.Format(CloudRes.BatchDevice, deviceInfo.SerialNumber, deviceInfo.ID);

					if (!db.ListAny())
					{
						DebugOut.WriteLine(nameof(DownloadCloudDevices), "All Timestamps existing Locally {0}", deviceInfo.SerialNumber);
					}
					else
					{
						DebugOut.WriteLine(nameof(DownloadCloudDevices), "Some Timestamps existing Locally {0}", deviceInfo.SerialNumber);
					}

					AppendLogError(String.Format(CloudRes.CloudDataAlreadyExistsFormat, batchName));
					reportProgressAction();
					continue;
				}

				foreach (DataDownloadSeries add in db)
				{
					Device virtualDevice = Device.CreateVirtualDevice(add.ModelBytes, add.ConfigBytes);
					completedData.Add(new Tuple<Device, DataDownloadSeries>(virtualDevice, add));
				}

				// Each group of series sharing a virtual device start date becomes one dataset.
				var readingsByDateTime = completedData.GroupBy(end => end.Item1.StartDate);
				var downloadStatuses = new List<DeviceDownloadStatus>();
				Device device = null;

				foreach (var devices in readingsByDateTime)
				{
					var deviceAppend = devices.OrderBy(fcc => fcc.Item2.Readings.First().Timestamp);
					// The series with the latest first reading supplies the device used to
					// translate every reading in the group.
					Device pos = deviceAppend.Last().Item1;
					var readings = deviceAppend.SelectMany(fcf => fcf.Item2.Readings);
					Dataset ds = new Dataset(pos, pos.ReadingRate, true);

					foreach (var reading in readings)
					{
						Device.ReadingValue val = pos.TranslateRealTimeReading(reading.Data);
						val.TimeStamp = reading.Timestamp.ToLocalTime();
						ds.AddReading(val);
					}

					downloadedDatasets.Add(ds);
					downloadStatuses.Add(new DeviceDownloadStatus(ds));
					device = pos;
				}

				// The device is the one from the last group. Dictionary.Add throws if that device
				// is already a key.
				deviceChecklist.Add(device, downloadStatuses);
				reportProgressAction();
			}

			batchDownloadDeviceGroups.Add(deviceChecklist);

			foreach (Dataset merged in downloadedDatasets)
			{
				datasetImportQueue.Add(new Tuple<Dataset, bool>(merged, true));
				Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DownloadedDataFromDeviceFormat, merged.Device.SerialNumber, merged.Device.ID));
			}
		}

		/// <summary>
		/// Only a Device_1000R runs the test; communication is paused while it runs.
		/// </summary>
		private void PassivationTest()
		{
			if (!(currentProduct is Device_1000R))
			{
				return;
			}

			Device_1000R device = currentProduct as Device_1000R;
			ConnectionManager.PauseCommunication();
			ShowProgressMessage(Properties.Resources.ClickCancelToOperationStopFormat.FormatString(Properties.Resources.PassivationTest), () => device.PassivationTest());
			ConnectionManager.ResumeCommunications();
		}

		private void ExportTime(int maxRows, bool displayChart, bool crop)
		{
			// Invoke blocks until the export has run on the UI thread. The audit entry is written
			// only when the export succeeds.
			Dispatcher.Invoke(new Action(() =>
			{
				try
				{
					ExcelExporter ex = new ExcelExporter(CurrentReport)
					{
						MaxRowsPerWorksheet = maxRows,
						GenerateChart = displayChart,
						CropToSelected = crop
					};
					ex.Export();
					Secure.WriteToAuditTrail(String.Format(AuditTrailRes.CopiedDataToExcelFormat, CurrentReport.Title));
				}
				catch (Exception ex)
				{
					MessageBox.Show(String.Format(Properties.Resources.UnableToExportToExcelFormat, ex.Message), Properties.Resources.UnableToExport);
				}
			}), DispatcherPriority.Background);
		}

		private void WatchItemManagementDialog(ItemManagementDialog dlg)
		{
			dlg.Closed += delegate
			{
				dlg = null;
				Activate();
			};
		}

		/// <summary>
		/// Both bounds are inclusive and compared in UTC ticks. With no matching view, Min throws
		/// InvalidOperationException.
		/// </summary>
		private static void FindVisibleTimeRange(IEnumerable<ViewStateBase> views, long startTicks, long endTicks, out DateTime minVisibleDate, out DateTime maxVisibleDate)
		{
			var visibleViews = views.Where(m => m.Visible && m.Time.Any(e => e.ToUniversalTime().Ticks >= startTicks && !(e.ToUniversalTime().Ticks > endTicks)));
			minVisibleDate = visibleViews.Min(p => p.Time.Where(e => e.ToUniversalTime().Ticks >= startTicks).Min());
			maxVisibleDate = visibleViews.Max(p => p.Time.Where(e => e.ToUniversalTime().Ticks <= endTicks).Max());
		}

		private static IEnumerable<DataGraphProvider> GetRealtimeGraphs(IEnumerable<DataGraphProvider> graphs, List<RealtimeDataset> realTimeDatasets)
		{
			// Keeps only graphs whose dataset view shows one of the realtime datasets. The result
			// is lazy.
			return graphs.Where(p => p.View is DatasetViewState && realTimeDatasets.Any(r => r.Dataset.Equals((p.View as DatasetViewState).Dataset)));
		}
	}
}
