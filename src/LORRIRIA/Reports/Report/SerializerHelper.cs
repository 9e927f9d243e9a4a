/*
 * Objects are turned into GZip-compressed BinaryFormatter bytes and back, in two pairs: one for
 * database storage and one for file storage. Each pair builds its formatter from
 * GetSurrogateSelector, which chains surrogates for Dataset, Device and Unit objects and picks a
 * DataViewChildrenCollection surrogate by the helper passed in. The helper also rides in the
 * streaming context, so surrogates can reach it during the call. Reads must use the same pair as
 * the writes, because the DB and file sides register different surrogates. Preference files use a
 * separate formatter from CreateBinaryFormatter, written and read straight to and from disk.
 */
using VelleNix.Configuration;
using DataViewChildrenCollectionHelper = Drarivia.DataViewDateRangeSurrogate;
using VelleNix.Reports;
using FileSerializationHelper = Drarivia.DataViewChildrenCollectionSurrogate;
using UnitSerializationHelper = Drarivia.UnitSurrogate;
using UnitSurrogateSelector = Drarivia.UnitSurrogateSelector;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;

namespace LORRIRIA.Helper_Classes
{
    public static class SerializerHelper
    {
        /// <summary>
        /// Uses a Persistence context carrying a DBSerializerHelper, which also selects the
        /// DataViewDateRangeSurrogate-based helper for DataViewChildrenCollection.
        /// </summary>
        public static Byte[] SerializeToDB(object set)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, false))
                {
                    DBSerializerHelper edh = new DBSerializerHelper();

                    // Simple assembly format writes assembly names without version details, so
                    // data can load under other assembly versions.
                    BinaryFormatter formatter = new BinaryFormatter(GetSurrogateSelector(edh),
                        new StreamingContext(StreamingContextStates.Persistence, edh))
                    {
                        AssemblyFormat = FormatterAssemblyStyle.Simple,
                        Binder = new VersionConfigToNamespaceAssemblyObjectBinder()
                    };
                    formatter.Serialize(zip, set);
                    // Closing the GZip stream flushes its last block and footer into ms; ToArray
                    // still works on the MemoryStream after it has been closed.
                    zip.Close();
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// A null helper makes GetSurrogateSelector take the file branch and leaves the context
        /// with no additional object.
        /// </summary>
        public static Byte[] SerializeToFile(object set)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, false))
                {
                    BinaryFormatter formatter = new BinaryFormatter(GetSurrogateSelector(null),
                        new StreamingContext(StreamingContextStates.File))
                    {
                        AssemblyFormat = FormatterAssemblyStyle.Simple,
                        Binder = new VersionConfigToNamespaceAssemblyObjectBinder()
                    };

                    formatter.Serialize(zip, set);
                    zip.Close();
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// The returned selector tries the Dataset surrogate first, then the device selector, then
        /// the unit selector down the chain.
        /// </summary>
        internal static SurrogateSelector GetSurrogateSelector(ISerializerDestination helper)
        {
            //Register surrogates
            SurrogateSelector selector = new SurrogateSelector();
            // Registering under StreamingContextStates.All lets the surrogate match both the
            // Persistence and File contexts used by the callers.
            selector.AddSurrogate(typeof(VelleNix.Dataset),
                                    new StreamingContext(StreamingContextStates.All, helper),
                                    new DatasetSerializationHelper());

            DeviceSurrogateSelector devSelector = new DeviceSurrogateSelector();
            devSelector.AddSurrogate(typeof(VelleNix.Device),
                                    new StreamingContext(StreamingContextStates.All, helper),
                                    new DeviceSerializationHelper());
            UnitSurrogateSelector unitSelector = new UnitSurrogateSelector();
            unitSelector.AddSurrogate(typeof(VelleNix.Units.Unit),
                                    new StreamingContext(StreamingContextStates.All, helper),
                                    new UnitSerializationHelper());
            // Chaining is by reference, so surrogates added to devSelector after these calls still
            // take effect through selector.
            devSelector.ChainSelector(unitSelector);
            selector.ChainSelector(devSelector);
            // DBSerializerHelper is matched by type, so a subclass instance also takes this
            // branch.
            if (helper is DBSerializerHelper)
            {
                devSelector.AddSurrogate(typeof(LORRIRIA.Reports.DataViewChildrenCollection),
                                    new StreamingContext(StreamingContextStates.All, helper),
                                    new DataViewChildrenCollectionHelper());
                return selector;
            }

            // Any other helper, including null and ByteBinSerializerHelper, gets the
            // FileSerializationHelper alias for DataViewChildrenCollection.
            devSelector.AddSurrogate(typeof(LORRIRIA.Reports.DataViewChildrenCollection),
                                    new StreamingContext(StreamingContextStates.All, helper),
                                    new FileSerializationHelper());
            return selector;
        }

        /// <summary>
        /// Builds the same selector and context as SerializeToDB, so only bytes from that method
        /// are expected here.
        /// </summary>
        public static Object DeserializeFromDB(byte[] datastream)
        {
            using (MemoryStream ms = new MemoryStream(datastream))
            {
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress, false))
                {
                    DBSerializerHelper edh = new DBSerializerHelper();
                    BinaryFormatter formatter = new BinaryFormatter(GetSurrogateSelector(edh),
                        new StreamingContext(StreamingContextStates.Persistence, edh))
                    {
                        AssemblyFormat = FormatterAssemblyStyle.Simple,
                        Binder = new VersionConfigToNamespaceAssemblyObjectBinder()
                    };
                    var retObject = formatter.Deserialize(zip);
                    ms.Close();
                    return retObject;
                }
            }
        }

        /// <summary>
        /// A ByteBinSerializerHelper goes to the selector and the context here, while
        /// SerializeToFile passes null; both lead to the same surrogate branch.
        /// </summary>
        public static Object DeserializeFromFile(byte[] datastream)
        {
            using (MemoryStream ms = new MemoryStream(datastream))
            {
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress, false))
                {
                    ByteBinSerializerHelper ebh = new ByteBinSerializerHelper();
                    BinaryFormatter formatter = new BinaryFormatter(GetSurrogateSelector(ebh),
                        new StreamingContext(StreamingContextStates.File, ebh))
                    {
                        AssemblyFormat = FormatterAssemblyStyle.Simple,
                        Binder = new VersionConfigToNamespaceAssemblyObjectBinder()
                    };
                    var retObject = formatter.Deserialize(zip);
                    ms.Close();
                    return retObject;
                }
            }
        }

        /// <summary>
        /// FileMode.Create overwrites any existing file; the formatter has no helper and no
        /// DataViewChildrenCollection surrogate.
        /// </summary>
        public static void SerializePreferencesFile(string fileName, object settings, bool useUnitSelector = false)
        {
            using (Stream stream = File.Open(fileName, FileMode.Create, FileAccess.Write))
            using (var zip = new GZipStream(stream, CompressionMode.Compress, false))
            {
                CreateBinaryFormatter(useUnitSelector).Serialize(zip, settings);
                zip.Close();
                stream.Close();
            }
        }

        public static Object DeserializePreferencesFile(string fileName, bool useUnitSelector = false)
        {
            // A missing file returns null instead of throwing, so callers handle absent
            // preferences and unreadable ones alike.
            if (!File.Exists(fileName))
            {
                return null;
            }
            Object retVal = null;
            try
            {
                using (Stream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (var zip = new GZipStream(stream, CompressionMode.Decompress, false))
                {
                    // useUnitSelector should match the flag used when the file was written, so
                    // Unit objects are read back the way they were stored.
                    retVal = CreateBinaryFormatter(useUnitSelector).Deserialize(zip);
                    zip.Close();
                    stream.Close();
                }
            }
            catch (IOException)
            {
                retVal = null;
            }
            catch (SerializationException)
            {
                retVal = null;
            }
            return retVal;
        }

        /// <summary>
        /// Builds the preferences formatter with Dataset and Device surrogates, adding the Unit
        /// surrogate only on request.
        /// </summary>
        private static BinaryFormatter CreateBinaryFormatter(bool useUnitSelector)
        {
            SurrogateSelector selector = new SurrogateSelector();
            selector.AddSurrogate(typeof(VelleNix.Dataset),
                                    new StreamingContext(StreamingContextStates.All),
                                    new DatasetSerializationHelper());
            DeviceSurrogateSelector devSelector = new DeviceSurrogateSelector();
            devSelector.AddSurrogate(typeof(VelleNix.Device),
                                     new StreamingContext(StreamingContextStates.All),
                                     new DeviceSerializationHelper());
            if (useUnitSelector)
            {
                UnitSurrogateSelector unitSelector = new UnitSurrogateSelector();
                unitSelector.AddSurrogate(typeof(VelleNix.Units.Unit),
                                        new StreamingContext(StreamingContextStates.All),
                                        new UnitSerializationHelper());
                devSelector.ChainSelector(unitSelector);
            }
            selector.ChainSelector(devSelector);
            // The File state matches the context the preference surrogates were registered for
            // under StreamingContextStates.All.
            return new BinaryFormatter(selector,
                        new StreamingContext(StreamingContextStates.File))
            {
                AssemblyFormat = FormatterAssemblyStyle.Simple,
                Binder = new VersionConfigToNamespaceAssemblyObjectBinder()
            };
        }
    }
}
