/*
 * Supplies localized statistic names, most of them as a pair of a plain entry and one whose key
 * adds Long. There are also Format entries for the ascending and descending cases and a no-data
 * message. Every property queries the shared resource manager on each read with the culture held
 * in _resourceCulture. Nothing is cached, so a culture change shows on the next read.
 */
namespace LORRIRIA.Properties {
    internal partial class StatisticsRes {
        
        /// <summary>
        /// The key passed is the property name, taken as it stands.
        /// </summary>
        internal static string A0 {
            get {
                return ResourceManager.GetString("A0", _resourceCulture);
            }
        }

        /// <summary>
        /// The plain and Long forms are separate keys, so a culture may translate one and fall back
        /// to the neutral resources for the other.
        /// </summary>
        internal static string A0Long {
            get {
                return ResourceManager.GetString("A0Long", _resourceCulture);
            }
        }

        /// <summary>
        /// Ascending and Descending each have three entries, plain, Format and Long, all fetched
        /// independently.
        /// </summary>
        internal static string Ascending {
            get {
                return ResourceManager.GetString("Ascending", _resourceCulture);
            }
        }

        internal static string AscendingFormat {
            get {
                return ResourceManager.GetString("AscendingFormat", _resourceCulture);
            }
        }

        internal static string AscendingLong {
            get {
                return ResourceManager.GetString("AscendingLong", _resourceCulture);
            }
        }

        internal static string Average {
            get {
                return ResourceManager.GetString("Average", _resourceCulture);
            }
        }

        internal static string AverageLong {
            get {
                return ResourceManager.GetString("AverageLong", _resourceCulture);
            }
        }

        /// <summary>
        /// Long key names are matched as whole strings, case-sensitive unless the resource manager
        /// ignores case.
        /// </summary>
        internal static string ChangePerUnitOfTime {
            get {
                return ResourceManager.GetString("ChangePerUnitOfTime", _resourceCulture);
            }
        }

        internal static string ChangePerUnitOfTimeLong {
            get {
                return ResourceManager.GetString("ChangePerUnitOfTimeLong", _resourceCulture);
            }
        }

        internal static string Delta {
            get {
                return ResourceManager.GetString("Delta", _resourceCulture);
            }
        }

        internal static string DeltaLong {
            get {
                return ResourceManager.GetString("DeltaLong", _resourceCulture);
            }
        }

        internal static string Descending {
            get {
                return ResourceManager.GetString("Descending", _resourceCulture);
            }
        }

        internal static string DescendingFormat {
            get {
                return ResourceManager.GetString("DescendingFormat", _resourceCulture);
            }
        }

        internal static string DescendingLong {
            get {
                return ResourceManager.GetString("DescendingLong", _resourceCulture);
            }
        }

        /// <summary>
        /// Gain and Loss follow the same plain-and-Long pattern as the entries above.
        /// </summary>
        internal static string Gain {
            get {
                return ResourceManager.GetString("Gain", _resourceCulture);
            }
        }

        internal static string GainLong {
            get {
                return ResourceManager.GetString("GainLong", _resourceCulture);
            }
        }

        internal static string Loss {
            get {
                return ResourceManager.GetString("Loss", _resourceCulture);
            }
        }

        internal static string LossLong {
            get {
                return ResourceManager.GetString("LossLong", _resourceCulture);
            }
        }

        /// <summary>
        /// A null _resourceCulture makes GetString use the current thread's UI culture.
        /// </summary>
        internal static string RecordsCount {
            get {
                return ResourceManager.GetString("RecordsCount", _resourceCulture);
            }
        }

        internal static string RecordsCountLong {
            get {
                return ResourceManager.GetString("RecordsCountLong", _resourceCulture);
            }
        }

        /// <summary>
        /// If no culture searched has this key, the property returns null, so callers that show it
        /// must allow for that.
        /// </summary>
        internal static string StatisticNoData {
            get {
                return ResourceManager.GetString("StatisticNoData", _resourceCulture);
            }
        }
    }
}
