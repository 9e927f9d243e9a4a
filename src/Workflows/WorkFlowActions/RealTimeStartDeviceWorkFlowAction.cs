/*
 * Starts devices in real-time mode and records where their data is saved. Execute first replaces
 * the shared RealtimeAlarming save-location entries for every device in the run with new pairs
 * pointing at DatabaseFolder. It then runs the main window's real-time processing for those
 * devices on the UI thread and blocks until that finishes, and only then hands the result to the
 * base class's Execute. The per-device Execute waits for the device to be idle, starts it in real
 * time and logs audit and usage data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Text;

using VelleNix;

using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using LORRIRIA.UsageStatistics;

using MTCommon.Extensions;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    [Serializable]
    public class RealTimeStartDeviceWorkFlowAction : MultipleDeviceWorkFlowAction
    {
        /// <summary>
        /// Restores DatabaseFolder by scanning the serialized entries by name; other entries are
        /// ignored, and if the key is missing the folder stays null.
        /// </summary>
        private RealTimeStartDeviceWorkFlowAction(SerializationInfo info, StreamingContext context)
            : this()
        {
            SerializationInfoEnumerator _enum = info.GetEnumerator();
            while (_enum.MoveNext())
            {
                SerializationEntry entry = _enum.Current;
                switch (entry.Name)
                {
                    case DatabaseFolderPropertyString:
                        DatabaseFolder = info.GetString(entry.Name);
                        break;
                }
            }
        }

        public override string Name
        {
            get { return WorkflowsRes.RealTimeActionName; }
        }

        private const string DatabaseFolderPropertyString = "DatabaseFolder";
        private string _databaseFolder;
        public string DatabaseFolder
        {
            get { return _databaseFolder; }
            set
            {
                // object.Equals tolerates null on either side, so PropertyChanged fires only on a
                // real change, including null to a value.
                if (object.Equals(_databaseFolder, value))
                {
                    return;
                }

                _databaseFolder = value;
                OnPropertyChanged(DatabaseFolderPropertyString);
            }
        }

        public override void Execute(WorkFlowExecutionResult result)
        {
            // DistinctDevices is a deferred query, so each later enumeration of devices recomputes
            // it from the triggers.
            IEnumerable<Device> devices = result.DistinctDevices;

            // Make sure any existing pairs are removed before starting devices in real time
            var pairsToRemove = RealtimeAlarming.InitialSaveLocations.Where(p => devices.Any(d => d.Equals(p.Device))).ToArray();
            // The query was copied with ToArray, so entries are removed only after matching ends,
            // not while the query still enumerates InitialSaveLocations.
            foreach (var p in pairsToRemove)
            {
                RealtimeAlarming.InitialSaveLocations.Remove(p);
            }

            string folder = this.DatabaseFolder;

            foreach (var device in devices)
            {
                RealTimeDeviceSaveFolderPair p = new RealTimeDeviceSaveFolderPair(device, folder);
                RealtimeAlarming.InitialSaveLocations.Add(p);
            }
            
            // Wait blocks this thread until the UI work is done, so ProcessRealTimeDevices
            // completes before the base Execute runs.
            UITaskFactoryHelper.UIFactory.StartNew(delegate () {

                    MainWindow main = (System.Windows.Application.Current as App).PrimaryWindow;

                    main.ProcessRealTimeDevices(devices, null, DateTimeExtensions.MinValueUTC);
                }
            ).Wait();

            base.Execute (result);
        }

        protected override void Execute (Device device, WorkFlow workflow)
        {
            device.WaitUntilNotBusy();

            // A reading rate whose Seconds is 0 gives 1, so real time never starts with a zero
            // rate; a Seconds value of 30 gives 30.
            int realtimeRateInSeconds = (int)Math.Max(device.ReadingRate.Seconds, 1);

            device.StartRealtime(realtimeRateInSeconds);

            DateTime dt = DateTime.Now;
            Secure.WriteToAuditTrail(
                string.Format(string.Format(AuditTrailRes.WorkflowPerformedActionFormat, workflow.Name, AuditTrailRes.StartedDeviceInRealTimeFormat),
                    device.SerialNumber, device.ID, dt.ToString()));

            StatisticsManager.UsageStats.AppendStartStatistics(device, UsageStatistics.UsageStatistics.StartType.RealTimeStart);
        }

        public override WorkFlowAction Clone()
        {
            var copy = new RealTimeStartDeviceWorkFlowAction();
            copy.DatabaseFolder = DatabaseFolder;
            return copy;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(DatabaseFolderPropertyString, DatabaseFolder);
        }

        public RealTimeStartDeviceWorkFlowAction()
        {
        }
    }
}
