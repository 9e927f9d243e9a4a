using System;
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
                    if (dataset.DatabaseKey > 0)
                        return dataset.DatabaseKey;
                    long stored = string.IsNullOrEmpty(dataset.Serial) ? 0 // a legacy file's logger has no serial number to find its run by
                        : MTDB.FindDatasetID(dataset.Serial, dataset.StartTime, dataset.Readings.Count); // read from a file: the stored dataset of the same run
                    if (stored == 0)
                        return MTDB.ImportDataset(dataset);
                    dataset.DatabaseKey = stored;
                    return stored;
                default:
                    throw new ArgumentException(o == null ? null : o.GetType().FullName, "o");
            }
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
