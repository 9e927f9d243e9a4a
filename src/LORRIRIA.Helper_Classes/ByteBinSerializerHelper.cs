/*
 * Stores each object as a byte array in a dictionary keyed by a long, and reads it back on demand.
 * StoreObject picks a key and serializes with a BinaryFormatter whose streaming context carries
 * this helper. Fetch deserializes a key's bin once and caches the result. Two lookups are kept:
 * Fetched maps keys to instances, and Keys maps live instances back to their keys, so storing the
 * same instance again overwrites its bin instead of adding one. Both lookups are non-serialized,
 * so after the helper itself is read from a file they start empty and fill as objects are fetched.
 * For example, on a fresh helper two plain objects get keys -1 and -2, while a report with
 * DatabaseKey 42 goes under 42.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Reports.DSViewStates;
using VelleNix;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Keeps the objects that a report file refers to as serialized bins inside the file, by key:
    /// a report under its repository key, everything else under a negative key of the file's own.
    /// </summary>
    [Serializable]
    public sealed class ByteBinSerializerHelper : ISerializerDestination
    {
        /// <summary>
        /// The bins and the last key are the only fields written with the helper, so they are all a
        /// saved file keeps.
        /// </summary>
        private readonly Dictionary<long, byte[]> _bins = new Dictionary<long, byte[]>();
        /// <summary>
        /// Starts at 0 and is decremented before each new key, so file-made keys run -1, -2, … and
        /// stay below zero.
        /// </summary>
        private long _lastKey;

        [NonSerialized]
        private Dictionary<long, object> _fetched;

        [NonSerialized]
        private ConditionalWeakTable<object, object> _keys;

        /// <summary>
        /// Raised when a report of the file has been stored again.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<ReportSavedEventArgs> ReportSaved;

        /// <summary>
        /// Created on first use because deserialization leaves the non-serialized field null.
        /// </summary>
        private Dictionary<long, object> Fetched
        {
            get { return _fetched ?? (_fetched = new Dictionary<long, object>()); }
        }

        /// <summary>
        /// A weak table, so remembering an instance's key does not keep that instance alive; keys
        /// are held boxed as object.
        /// </summary>
        private ConditionalWeakTable<object, object> Keys
        {
            get { return _keys ?? (_keys = new ConditionalWeakTable<object, object>()); }
        }

        public long StoreObject(object o)
        {
            object known;
            // Only a report with a nonzero DatabaseKey brings its own key; any other object,
            // including a report whose key is 0, falls through to the lookup below.
            long key = (o as MTReport)?.DatabaseKey ?? 0;
            if (key == 0)
                key = Keys.TryGetValue(o, out known) ? (long)known : --_lastKey;
            // Maps the instance to its key before writing, so a later store of the same instance
            // lands in the same bin.
            Remember(o, key);
            _bins[key] = Serialize(o);
            return key;
        }

        public ViewStateBase FetchDSVS(long key)
        {
            return (ViewStateBase)Fetch(key);
        }

        public MTReport FetchReport(long key)
        {
            return (MTReport)Fetch(key);
        }

        public DataViewChildrenCollection FetchChildrenCollection(long key)
        {
            return (DataViewChildrenCollection)Fetch(key);
        }

        public Dataset FetchDataset(long key)
        {
            return (Dataset)Fetch(key);
        }

        /// <summary>
        /// The report of a collection, saved back into this file when it is saved.
        /// </summary>
        public MTReport FetchReportByKey(long key)
        {
            object fetched;
            // A cached report that is no longer open must not be handed out again.
            if (Fetched.TryGetValue(key, out fetched) && !MainWindow.OpenReports.Contains(fetched))
            {
                // Materialized with ToList before the cache is dropped, since the query reads the
                // cache it is about to replace.
                var open = Fetched.Where(p => MainWindow.OpenReports.Contains(p.Value)).ToList();
                _fetched = null; // a report closed (and disposed) since is read again, with what it holds
                foreach (var pair in open)
                    Fetched[pair.Key] = pair.Value;
            }
            MTReport report = FetchReport(key);
            // These three settings route the report's later saves back to this helper as a
            // collection member.
            report.DatabaseKey = key;
            report.CollectionSaver = this;
            report.LastSaveDestination = SaveDestination.Collection;
            return report;
        }

        /// <summary>
        /// Stores the report again and tells the collection.
        /// </summary>
        public void UpdateReport(MTReport report)
        {
            StoreObject(report);
            // Raised only after the new bin is in place, so handlers see the updated state.
            ReportSaved?.Invoke(this, new ReportSavedEventArgs(report));
        }

        private object Fetch(long key)
        {
            object item;
            if (Fetched.TryGetValue(key, out item))
                return item;

            byte[] bin;
            // A key with no bin is a hard failure rather than a null result.
            if (!_bins.TryGetValue(key, out bin))
                throw new InvalidOperationException();
            using (var stream = new MemoryStream(bin))
                item = CreateFormatter().Deserialize(stream);

            // A dataset comes back from the formatter in its stored form and is turned back into a
            // dataset here, so callers of FetchDataset get the expected type.
            var store = item as DatasetAlarmsStore;
            if (store != null)
                item = store.GetFileDataset();

            Remember(item, key);
            Fetched[key] = item;
            return item;
        }

        private void Remember(object o, long key)
        {
            // ConditionalWeakTable.Add throws on an existing key, so any old entry is removed
            // first.
            Keys.Remove(o);
            Keys.Add(o, key);
        }

        private byte[] Serialize(object o)
        {
            using (var stream = new MemoryStream())
            {
                CreateFormatter().Serialize(stream, o);
                return stream.ToArray();
            }
        }

        private BinaryFormatter CreateFormatter()
        {
            // With the simple assembly style, types are matched by assembly name without version
            // when reading, and the custom binder resolves the type names.
            return new BinaryFormatter(SerializerHelper.GetSurrogateSelector(this), new StreamingContext(StreamingContextStates.File, this))
            {
                AssemblyFormat = FormatterAssemblyStyle.Simple,
                Binder = new VersionConfigToNamespaceAssemblyObjectBinder()
            };
        }
    }
}
