/*
 * Downloads a device's data and imports it into a database dataset folder, as the per-device part
 * of a multi-device workflow action. The inherited Execute calls the per-device overload here once
 * for each device. Only the target database folder is configurable, and it is saved by
 * GetObjectData and restored by the serialization constructor under a single key.
 */
using System;
using System.Runtime.Serialization;
using LORRIRIA.Properties;
using LORRIRIA.Database;
using LORRIRIA.UsageStatistics;
using static LORRIRIA.Extensions;
using VelleNix;
using LORRIRIA.Security;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    [Serializable]
    public partial class DownloadDeviceWorkFlowAction : MultipleDeviceWorkFlowAction, ISerializable
    {
        /// <summary>
        /// This key names the stored serialization entry and is also used as the property-change
        /// name.
        /// </summary>
        private const string DatabaseFolderPropertyString = "DatabaseFolder";

        // DATA MEMBERS
        private string _databaseFolder;

        /// <summary>
        /// Chains to the parameterless constructor instead of a base serialization constructor,
        /// then restores only the folder entry. Any other entry is ignored.
        /// </summary>
        private DownloadDeviceWorkFlowAction(SerializationInfo info, StreamingContext context)
            : this()
        {
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SerializationEntry entry = enumerator.Current;

                if (entry.Name == DatabaseFolderPropertyString)
                {
                    DatabaseFolder = info.GetString(entry.Name);
                }
            }
        }

        #region Overrides

        public override string Name
        {
            get
            {
                return WorkflowsRes.DownloadActionName;
            }
        }

        public string DatabaseFolder
        {
            get
            {
                return _databaseFolder;
            }
            set
            {
                // Setting an equal value raises no change notification.
                if (object.Equals(_databaseFolder, value))
                {
                    return;
                }

                _databaseFolder = value;
                OnPropertyChanged(DatabaseFolderPropertyString);
            }
        }

        /// <summary>
        /// Performs a device import into the database.
        /// </summary>
        /// <param name="d">Device to download and import</param>
        protected override void Execute(Device d, WorkFlow workflow)
        {
            // If the device's data is already in the database, the method stops with an
            // ArgumentException that names the device's serial number and ID. Nothing is
            // downloaded in that case.
            if (MTDB.CheckForDuplicateDataset(d))
            {
                throw new ArgumentException(string.Format(WorkflowsRes.DataPreviouslyImportedFormat, d.SerialNumber, d.ID));
            }

            // The method waits until the device is not busy, then downloads.
            d.WaitUntilNotBusy();
            var dataset = d.Download();

            // If the folder is null, the download has already happened but nothing is imported,
            // counted or audited.
            var datasetFolder = MTDB.GetDatasetFolder(DatabaseFolder);
            if (datasetFolder != null)
            {
                // Usage statistics and the download audit entry are written before the import, so
                // both are recorded even if ImportDataset then throws.
                StatisticsManager.UsageStats.AppendDownloadStatistics(dataset);

                string deviceString = string.Format(global::LORRIRIA.Properties.AuditTrailRes.DownloadedDataFromDeviceFormat, d.SerialNumber, d.ID);
                Secure.WriteToAuditTrail(string.Format(global::LORRIRIA.Properties.AuditTrailRes.WorkflowPerformedActionFormat, workflow.Name, deviceString));

                dataset.ImportDataset(datasetFolder);

                // The import audit entry is written only after ImportDataset returns.
                deviceString = string.Format(global::LORRIRIA.Properties.AuditTrailRes.ImportedDataForDeviceFormat, d.SerialNumber, d.ID);
                Secure.WriteToAuditTrail(string.Format(global::LORRIRIA.Properties.AuditTrailRes.WorkflowPerformedActionFormat, workflow.Name, deviceString));
            }
        }

        /// <summary>
        /// Creates a new instance of the Download action with the same settings.
        /// </summary>
        /// <returns>New Cloned instance</returns>
        public override WorkFlowAction Clone()
        {
            // Only the database folder is copied to the new action.
            return new DownloadDeviceWorkFlowAction()
            {
                DatabaseFolder = this.DatabaseFolder
            };
        }

        /// <summary>
        /// Adds the Download specific data to the serialization info object.
        /// </summary>
        /// <param name="info">Serialization Information.</param>
        /// <param name="context">Context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, then the folder under the key the serialization
            // constructor matches.
            base.GetObjectData(info, context);
            info.AddValue(DatabaseFolderPropertyString, this.DatabaseFolder);
        }

        #endregion Overrides
    }
}
