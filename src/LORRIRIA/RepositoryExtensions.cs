using System;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using MTCommon.Extensions;

namespace LORRIRIA
{
    /// <summary>
    /// The repository's entities as the program reads and writes them.
    /// </summary>
    internal static class RepositoryExtensions
    {
        /// <summary>
        /// The dataset as the audit trail and the prompts name it.
        /// </summary>
        public static string GetFullString(this Dataset dataset)
        {
            return string.Format("{0} ({1} {2}) {3}", dataset.User_DeviceID, dataset.DeviceType, dataset.Serial, dataset.StartTime.FromUTCBinary());
        }

        /// <summary>
        /// The kind of folder, dataset or report, that folders must share to be moved into each other.
        /// </summary>
        public static Type GetBaseType(this Directory directory)
        {
            return directory is DSDirectory ? typeof(DSDirectory) : typeof(RPTDirectory);
        }

        /// <summary>
        /// Whether the folder's subfolders are still to be loaded from the repository.
        /// </summary>
        public static bool CanLoadChildren(this Directory directory)
        {
            return !directory.Children.IsLoaded;
        }

        /// <summary>
        /// Stores the dataset's readings and the times they span in its row.
        /// </summary>
        public static void UpdateReadings(this Dataset entity, VelleNix.Dataset dataset)
        {
            if (!entity.DataReference.IsLoaded)
                entity.DataReference.Load();
            entity.Data.Data = SerializerHelper.SerializeToDB(dataset);
            entity.Readings = dataset.Readings.Count;
            entity.StartTime = dataset.StartTime.ToUTCBinary();
            entity.EndTime = dataset.EndTime.ToUTCBinary();
            entity.DownloadTime = dataset.DownloadTime.ToUTCBinary();
        }

        /// <summary>
        /// A new repository row for the dataset, holding its readings.
        /// </summary>
        public static Dataset ToDatasetEntity(this VelleNix.Dataset dataset)
        {
            VelleNix.Device device = dataset.Device;
            return new Dataset
            {
                TimeZone = TimeZoneInfo.Local.Id,
                Readings = dataset.Readings.Count,
                StartTime = dataset.StartTime.ToUTCBinary(),
                EndTime = dataset.EndTime.ToUTCBinary(),
                DownloadTime = dataset.DownloadTime.ToUTCBinary(),
                DeviceType = device.Name,
                Serial = device.SerialNumber,
                User_DeviceID = device.ID,
                Last_Cal = device.CalibrationDate.ToUTCBinary(),
                ReadingRate = dataset.ReadingRate.Seconds,
                Triggers = device.TriggerCount,
                IsRealtime = dataset.IsRealTime,
                Data = new Dataset_Data { Data = SerializerHelper.SerializeToDB(dataset) }
            };
        }
    }
}
