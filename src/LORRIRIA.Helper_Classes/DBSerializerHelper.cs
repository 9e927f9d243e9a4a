using System;
using System.Linq;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Server.DataServer;
using VelleNix;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Stores the objects that a serialized object refers to as rows of the repository, and fetches them by their keys.
    /// </summary>
    internal sealed class DBSerializerHelper : ISerializerDestination
    {
        public long StoreObject(object o)
        {
            switch (o)
            {
                case ViewStateBase view:
                    return MTDB.ImportViewState(view);
                case MTReport report:
                    return MTDB.ImportReport(report);
                case DataViewChildrenCollection children:
                    return MTDB.ImportDataViewChildrenCollection(children);
                case Dataset dataset:
                    return dataset.DatabaseKey > 0 ? dataset.DatabaseKey : StoredKey(dataset) ?? MTDB.ImportDataset(dataset);
                default:
                    throw new ArgumentException(o == null ? null : o.GetType().FullName, "o");
            }
        }

        /// <summary>
        /// The key of the stored dataset of the same logger's same run, for a dataset read from a file, which carries no key.
        /// </summary>
        private static long? StoredKey(Dataset dataset)
        {
            var stored = MTDB.GetDatasets(dataset.Serial, dataset.StartTime, -1)
                .FirstOrDefault(d => d != null && d.StartTime == dataset.StartTime && d.Readings.Count == dataset.Readings.Count);
            if (stored == null)
                return null;
            dataset.DatabaseKey = stored.DatabaseKey;
            return stored.DatabaseKey;
        }

        public ViewStateBase FetchDSVS(long key)
        {
            return Database.DataView.Fetch(key);
        }

        public MTReport FetchReport(long key)
        {
            return Database.Report.Fetch(key);
        }

        public DataViewChildrenCollection FetchChildrenCollection(long key)
        {
            return DataCache.ChildrenCollection.GetOrAdd(key, () => MTDB.GetDataViewChildrenCollection(key));
        }

        public Dataset FetchDataset(long key)
        {
            return Dataset.Fetch(key) ?? DataCache.Dataset.GetOrAdd(key, () => MTDB.GetDatasetByID(key)); // the one in memory first, as a dataset row opens it
        }
    }
}
