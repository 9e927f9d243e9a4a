/*
 * Keeps the application's preference groups, each in its own file under a preferences folder,
 * behind static properties. Most getters load their file on first read and cache it, and most
 * setters write the file at once; the grid layouts are written only by SaveGridColumnInfo.
 * LoadFile and SaveFile do all disk access, and both build paths by appending the file name to
 * PrefDir. The Units list is assembled from built-in defaults plus matching engineering units, and
 * saved per-unit choices are then laid over it. Engineering unit edits run through
 * UpdateAndSaveEngineeringUnits, which refreshes the Units choices afterwards.
 */
#region

using VelleNix.Units;
using MTCommon.Extensions;
using LORRIRIA.Alarming;
using LORRIRIA.Cloud;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.PrivateLabel;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Statistics.StatTypes;
using LORRIRIA.Realtime;
using LORRIRIA.Workflows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Media;
using VelleNix;
using LORRIRIA.Printing;
using Color = System.Windows.Media.Color;

#endregion

namespace LORRIRIA
{
    public static class Preferences
    {
        /// <summary>
        /// Backing fields for the lazy properties: null means "not loaded yet", so each getter
        /// reads its file only while its field is null.
        /// </summary>
        private static CoolingFlagCollection coolingFlags;
        private static ObservableCollection<UnitItem> units;
        private static ObservableCollection<Contact> contacts;
        private static ObservableCollection<AlarmRule> alarmRules;
        private static ObservableCollection<Statistic> defaultStats;
        private static ObservableCollection<Workflows.WorkFlow> workflows;
        private static ObservableCollection<AlarmAcknowledgementCommentTemplate> alarmCommentTemplates;
        private static CloudConfiguration cloudConfiguration;
        private static ReportPrintOptions printSettings;
        private static EmailTestNotificationSettings emailTestSettings;
        private static EmailTestInformation emailTestTimes;

        /// <summary>
        /// Cached alarm log entries, loaded and saved with serializeUnits set to true.
        /// </summary>
        private static List<AlarmLogDialogEntry> alarmLogCacheEntries;

        // Read-only properties

        public static readonly string PrefDir = Settings.Default.PrefDir;

        // Preference files

        private const string logSubfolderName = "AlarmLog";
        /// <summary>
        /// File names are appended to PrefDir with no separator in between, so they land inside the
        /// folder only when PrefDir ends with one.
        /// </summary>
        private const string coolingFlagsFile = "cflags.mpref";
        private const string unitsFile = "units.mpref";
        private const string contactsFile = "contacts.mpref";
        private const string alarmRulesFile = "alarms.mpref";
        private const string engUnitsFile = "engUnits.mpref";
        /// <summary>
        /// The three grid layout files are written only by SaveGridColumnInfo, never by the
        /// property setters.
        /// </summary>
        private const string deviceGridLayoutFile = "devgrid.mt";
        private const string dsGridLayoutFile = "dsgrid.mt";
        private const string reportGridLayoutFile = "rptgrid.mt";

        private const string defaultStatsFile = "stats.mpref";

        private const string workflowsfile = "workflows.mpref";
        private const string alarmCommentTemplatesFile = "alarmacktemp.mpref";
        private const string cloudConfigFile = "cloud.mpref";
        private const string defaultWorkflowSettingsFile = "workflowsettings.mpref";
        private const string printSettingFile = "printsettings.mpref";
        private const string emailTestSettingsFile = "emailtestsettings.mpref";
        private const string emailTestTimesFile = "emailtesttimes.mt";
        private const string alarmLogCacheFile = "alarmlog.tmp";
        public const string DBName = "FileStore";

        /// <summary>
        /// Reads and writes resetLayoutOnExit, which starts as true; nothing else in this class
        /// reads that flag.
        /// </summary>
        internal static bool SaveLayoutOnExit
        {
            get { return resetLayoutOnExit; }
            set { resetLayoutOnExit = value; }
        }

        // Preferences

        /// <summary>
        /// The private label's folder, read apart from the static constructor so that the label's images load only when it is needed.
        /// </summary>
        private static string LabelDirectoryRelativePath()
        {
            return PrivateLabel.PrivateLabel.LabelingInformation.DirectoryRelativePath;
        }

        /// <summary>
        /// Field initializers run before this body, so PrefDir already holds the stored setting
        /// here and is rebuilt only when that setting is blank.
        /// </summary>
        static Preferences()
        {
            // Load in the relevant directories from user settings
            if (string.IsNullOrWhiteSpace(PrefDir))
            {
                // The chained assignment updates both the setting and the readonly field, and Save
                // persists it so the next start skips this branch.
                PrefDir = Settings.Default.PrefDir =
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                    "\\VelleNix\\" + LabelDirectoryRelativePath();
                Settings.Default.Save();

                // The folder is created only in this branch; LoadFile creates it again if it is
                // missing later.
                if (!Directory.Exists(PrefDir))
                    Directory.CreateDirectory(PrefDir);
            }

            // Only the path is stored; the alarm log folder itself is not created here.
            if (string.IsNullOrWhiteSpace(Settings.Default.AlarmLogDir))
            {
                Settings.Default.AlarmLogDir = Path.Combine(PrefDir, logSubfolderName);
                Settings.Default.Save();
            }

            // Workflows are loaded eagerly, so the Workflows getter loads again only after the
            // property has been set to null.
            workflows = LoadFile<ObservableCollection<Workflows.WorkFlow>>(workflowsfile);
        }

        public static CoolingFlagCollection CoolingFlags
        {
            get
            {
                // LoadFile substitutes a new instance for a missing or empty file, so this getter
                // reads the file at most once unless the field is set back to null.
                return coolingFlags ??
                       (coolingFlags = LoadFile<CoolingFlagCollection>(coolingFlagsFile));
            }
            set
            {
                // Assigning the same instance again, even after editing it in place, returns early
                // and does not write the file.
                if (ReferenceEquals(coolingFlags, value)) return;
                coolingFlags = value;
                SaveFile(coolingFlagsFile, coolingFlags);
            }
        }

        public static ObservableCollection<UnitItem> Units
        {
            get
            {
                // Units is never loaded directly; ReloadUnits rebuilds it from the defaults, the
                // engineering units and the saved file.
                if (units == null)
                    ReloadUnits();
                return units;
            }
            set
            {
                // The value is saved and then discarded: ReloadUnits replaces units with a fresh
                // collection, so callers must read Units again rather than keep the instance they
                // passed in.
                units = value;
                SaveFile(unitsFile, units);
                // Clearing the flag before the reload makes ReloadUnits apply every saved color.
                Settings.Default.ResetCO2Color = false;
                ReloadUnits();
            }
        }

        public static ObservableCollection<Contact> Contacts
        {
            get
            {
                return contacts ??
                       (contacts =
                            LoadFile<ObservableCollection<Contact>>(contactsFile));
            }
            set
            {
                contacts = value;
                SaveFile(contactsFile, contacts);
            }
        }

        public static ObservableCollection<AlarmRule> AlarmRules
        {
            get
            {
                return alarmRules ??
                       (alarmRules =
                            LoadFile<ObservableCollection<AlarmRule>>(alarmRulesFile));
            }
            set
            {
                // Setting null deletes the file through SaveFile, and the next read then returns
                // an empty collection.
                alarmRules = value;
                SaveFile(alarmRulesFile, alarmRules);
            }
        }

        private static ObservableCollection<EngineeringUnit> engUnits;

        internal static ObservableCollection<EngineeringUnit> EngineeringUnits
        {
            get
            {
                if (engUnits == null)
                {
                    // On first load, units whose reference is Imperial and whose type is AC
                    // current, AC voltage or DC are reset to no base and no type, and the repaired
                    // list is saved once.
                    engUnits = LoadFile<ObservableCollection<EngineeringUnit>>(engUnitsFile);

                    IEnumerable<EngineeringUnit> badUnits = engUnits.Where(a =>
                    {
                        if (a.ReferenceUnit.Base == UnitBase.Imperial &&
                        (a.Type == UnitType.AC_Current || a.Type == UnitType.AC_Voltage || a.Type == UnitType.DC))
                            return true;
                        return false;
                    });

                    if (badUnits.Any())
                    {
                        foreach (EngineeringUnit bad in badUnits)
                        {
                            // Label and description are read first and written back after Base and
                            // Type change, so the unit keeps its text even if those setters alter
                            // it.
                            Unit badUnit = (Unit)bad;
                            string desc = badUnit.Description;
                            string label = badUnit.Label;
                            badUnit.Base = UnitBase.None;
                            badUnit.Type = UnitType.None;
                            badUnit.Label = label;
                            badUnit.Description = desc;
                        }
                        SaveEngineeringUnits();
                    }
                }
                return engUnits;
            }
        }

        public static ObservableCollection<Statistic> DefaultStatistics
        {
            get
            {
                if (defaultStats == null)
                {
                    // With no file present the six built-in statistics are used, and they are not
                    // written until the property is set.
                    if (File.Exists(Path.Combine(PrefDir, defaultStatsFile)))
                        defaultStats = LoadFile<ObservableCollection<Statistic>>(defaultStatsFile, true);
                    else
                        defaultStats = new ObservableCollection<Statistic>(new Statistic[]
                            { new CountStatistic(), new MaxStatistic(), new MinStatistic(),
                              new AvgStatistic(), new DurationStatistic(), new StdDevStatistic()});
                }
                return defaultStats;
            }
            set
            {
                defaultStats = value;
                // Written with serializeUnits set to true, matching the load above; the two flags
                // must agree for the file to read back.
                SaveFile(defaultStatsFile, defaultStats, true);
            }
        }

        public static ObservableCollection<Workflows.WorkFlow> Workflows
        {
            get
            {
                return workflows ??
                       (workflows = LoadFile<ObservableCollection<Workflows.WorkFlow>>(workflowsfile));
            }
            set
            {
                workflows = value;
                SaveFile(workflowsfile, workflows);
            }
        }

        public static ObservableCollection<AlarmAcknowledgementCommentTemplate> AlarmCommentTemplates
        {
            get
            {
                return alarmCommentTemplates ??
                       (alarmCommentTemplates =
                            LoadFile<ObservableCollection<AlarmAcknowledgementCommentTemplate>>(alarmCommentTemplatesFile));
            }
            set
            {
                alarmCommentTemplates = value;
                SaveFile(alarmCommentTemplatesFile, alarmCommentTemplates);
            }
        }

        public static CloudConfiguration CloudConfiguration
        {
            get
            {
                return cloudConfiguration ??
                       (cloudConfiguration = LoadFile<CloudConfiguration>(cloudConfigFile));
            }
            set
            {
                cloudConfiguration = value;
                SaveFile(cloudConfigFile, cloudConfiguration);
            }
        }

        public static ReportPrintOptions PrintSettings
        {
            get
            {
                return printSettings ??
                       (printSettings = LoadFile<ReportPrintOptions>(printSettingFile));
            }
            set
            {
                printSettings = value;
                SaveFile(printSettingFile, printSettings);
            }
        }

        public static EmailTestNotificationSettings EmailTestSettings
        {
            get
            {
                return emailTestSettings ??
                       (emailTestSettings = LoadFile<EmailTestNotificationSettings>(emailTestSettingsFile));
            }
            set
            {
                emailTestSettings = value;
                SaveFile(emailTestSettingsFile, emailTestSettings);
            }
        }

        public static EmailTestInformation EmailTestTimes
        {
            get
            {
                return emailTestTimes ??
                       (emailTestTimes = LoadFile<EmailTestInformation>(emailTestTimesFile));
            }
            set
            {
                emailTestTimes = value;
                SaveFile(emailTestTimesFile, emailTestTimes);
            }
        }

        internal static List<AlarmLogDialogEntry> AlarmLogCacheEntries
        {
            get
            {
                return alarmLogCacheEntries ??
                       (alarmLogCacheEntries = LoadFile<List<AlarmLogDialogEntry>>(alarmLogCacheFile, true));
            }
            set
            {
                alarmLogCacheEntries = value;
                SaveFile(alarmLogCacheFile, alarmLogCacheEntries, true);
            }
        }

        internal static WorkflowSettings DefaultWorkflowSettings
        {
            get
            {
                return defaultWorkflowSettings ?? (defaultWorkflowSettings =
                 LoadFile<WorkflowSettings>(defaultWorkflowSettingsFile));
            }
            set
            {
                defaultWorkflowSettings = value;
                SaveFile(defaultWorkflowSettingsFile, defaultWorkflowSettings);
            }
        }

        /// <summary>
        /// Writes engUnits as it stands; if EngineeringUnits has not been read yet the field is
        /// null and SaveFile deletes the file instead.
        /// </summary>
        public static void SaveEngineeringUnits()
        {
            SaveFile(engUnitsFile, engUnits);
        }

        /// <summary>
        /// Reading Units may trigger a full reload; only slot 0, the no-preference entry, is
        /// rewritten with the current resource text.
        /// </summary>
        public static void UpdateNoPrefText()
        { 
            foreach (UnitItem item in Units)
            {
                item.Subitems[0] = Resources.NoPreference;
            }
        }

        /// <summary>
        /// Syncs the stored list to newUnits by equality. Example: stored {A, B} and new {B, C}
        /// become {A, B, C} after the add loop and {B, C} after the remove loop; names are then
        /// copied, the list saved and the Units choices refreshed.
        /// </summary>
        internal static void UpdateAndSaveEngineeringUnits(IEnumerable<EngineeringUnit> newUnits)
        {
            foreach (EngineeringUnit unit in newUnits)
            {
                // Add units that didn't exist before
                if (!EngineeringUnits.Contains(unit))
                    EngineeringUnits.Add(unit);
            }

            // ToArray takes a snapshot so that Remove can run without changing the collection
            // being enumerated.
            foreach (EngineeringUnit unit in EngineeringUnits.ToArray())
            {
                // Remove units that aren't present anymore
                if (!newUnits.Contains(unit))
                    EngineeringUnits.Remove(unit);
            }

            // After the two loops every stored unit has an equal entry in newUnits; the fallback
            // keeps the unit's own name if none is found.
            foreach (EngineeringUnit unit in EngineeringUnits)
                unit.Name = (newUnits.FirstOrDefault(n => n.Equals(unit)) ?? unit).Name; // a unit's name is not part of its equality

            SaveEngineeringUnits();
            RepopulateEngineeringUnitsPreferences();
        }

        /// <summary>
        /// These setters only replace the cached list; nothing is written until SaveGridColumnInfo
        /// runs.
        /// </summary>
        internal static ObservableCollection<ColumnInfo> DeviceGridColumnInfo
        {
            get
            {
                return deviceGridColumnInfo ??
                       (deviceGridColumnInfo = LoadFile<ObservableCollection<ColumnInfo>>(deviceGridLayoutFile));
            }
            set { deviceGridColumnInfo = value; }
        }

        internal static ObservableCollection<ColumnInfo> DatasetGridColumnInfo
        {
            get
            {
                return datasetGridColumnInfo ??
                       (datasetGridColumnInfo = LoadFile<ObservableCollection<ColumnInfo>>(dsGridLayoutFile));
            }
            set { datasetGridColumnInfo = value; }
        }

        internal static ObservableCollection<ColumnInfo> ReportGridColumnInfo
        {
            get
            {
                return reportGridColumnInfo ??
                       (reportGridColumnInfo = LoadFile<ObservableCollection<ColumnInfo>>(reportGridLayoutFile));
            }
            set { reportGridColumnInfo = value; }
        }

        /// <summary>
        /// A layout that was never read or set is still null here, so SaveFile deletes its file
        /// rather than writing it.
        /// </summary>
        internal static void SaveGridColumnInfo()
        {
            SaveFile(deviceGridLayoutFile, deviceGridColumnInfo);
            SaveFile(dsGridLayoutFile, datasetGridColumnInfo);
            SaveFile(reportGridLayoutFile, reportGridColumnInfo);
        }

        /// <summary>
        /// Builds one entry per available unit type, ordered by the type's numeric key, whose
        /// choices are "no preference" followed by that type's units; PrefIndex 0 selects "no
        /// preference".
        /// </summary>
        private static void CreateDefaultUnits()
        {
            // Set up the default units
            defaultUnits = new List<UnitItem>();

            foreach (var unitType in Unit.GetAvailableUnits().OrderBy(a => (int)a.Key))
            {
                var item =
                        new UnitItem(unitType.Key)
                        {
                            Subitems = new List<object> { Resources.NoPreference }
                        };

                item.Subitems.AddRange(unitType.Value.ToArray());
                System.Drawing.Color color;

                // The first unit of each group decides the color, so every group returned by
                // GetAvailableUnits must hold at least one unit.
                if (unitType.Value[0].Type == UnitType.Temperature)
                {
                    color = System.Drawing.Color.FromArgb(215, 99, 99);
                }
                else
                {
                    color = unitType.Value[0].Color;
                }
                // Converts the drawing color to a WPF brush and forces it fully opaque, ignoring
                // the source alpha.
                item.Color = new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
                item.PrefIndex = 0;
                defaultUnits.Add(item);
            }
        }

        /// <summary>
        /// Cloning the defaults leaves defaultUnits unchanged, so each reload starts from the same
        /// base list.
        /// </summary>
        private static void ReloadUnits()
        {
            if (defaultUnits == null)
                CreateDefaultUnits();

            units = new ObservableCollection<UnitItem>();

            foreach (UnitItem item in defaultUnits)
            {
                units.Add(item.Clone());
            }

            /* Add units to the subitems list */
            using (IEnumerator<UnitItem> enumerator = units.GetEnumerator())
                while (enumerator.MoveNext())
                {
                    UnitItem item = enumerator.Current;

                    // Engineering units are attached by comparing their reference unit type's
                    // description text with the item's Name.
                    item.Subitems.AddRange(EngineeringUnits.Where(a =>
                    a.ReferenceUnit.Type.GetDescription() == item.Name).Cast<object>());
                }

            /* Load the new unit settings */
            var newUnitConfiguration = LoadFile<ObservableCollection<UnitItem>>(unitsFile);
            
            // LoadFile returns an empty collection for a missing file, so the defaults stay as
            // built; saved entries are matched to items by Name.
            if (newUnitConfiguration.Count > 0)
            {

                for (int i = 0; i < units.Count; ++i)
                {
                    UnitItem item =
                        newUnitConfiguration.FirstOrDefault(a => a.Name.Equals(units[i].Name));

                    if (item == null)
                        continue;

                    // A saved index outside the rebuilt list falls back to 0. Example: with "no
                    // preference" plus three units, Count is 4, so an index of 5 becomes 0 and an
                    // index of 3 is kept.
                    if (item.PrefIndex < 0 || 
                        item.PrefIndex > units[i].Subitems.Count - 1)
                    {
                        units[i].PrefIndex = 0;
                    }
                    else
                    {
                        units[i].PrefIndex = item.PrefIndex;
                    }
                    units[i].ApplyScale = item.ApplyScale;
                    units[i].Min = item.Min;
                    units[i].Max = item.Max;

                    // The && binds before the ||: the saved color is applied when the reset flag
                    // is off, or, with the flag on, only for the Percent item when its saved color
                    // is not black.
                    if (!Settings.Default.ResetCO2Color ||
                        units[i].Name.Equals(VelleNix.Units.Percent.Instance.Type.GetDescription()) &&
                        item.Color.Color != Colors.Black)
                    {
                        units[i].Color = item.Color;
                    }
                }
            }
        }

        /// <summary>
        /// Selections are tracked by object, not by position, so a chosen unit keeps its selection
        /// when the custom units are rebuilt around it.
        /// </summary>
        private static void RepopulateEngineeringUnitsPreferences()
        {
            foreach (var item in Units)
            {
                /* get the current selection, if any */
                object currentSelection = null;
                // An index of 0, or one out of range, records no selection, and such an item's
                // PrefIndex is left as it is.
                if (item.PrefIndex > 0 && item.PrefIndex < item.Subitems.Count)
                {
                    currentSelection = item.Subitems[item.PrefIndex];
                }

                /*remove custom units and replace with the engineering units list (which could contain new/different custom units) */
                item.Subitems.RemoveAll(a => a is EngineeringUnit);
                item.Subitems.AddRange(EngineeringUnits.Where(a =>
                    a.ReferenceUnit.Type.GetDescription() == item.Name).Cast<object>().ToArray());

                if (currentSelection != null)
                {
                    /* reset the PrefIndex to the correct current selection. */
                    int index = item.Subitems.IndexOf(currentSelection);

                    // Example: choices [none, °C, °F, X] with PrefIndex 3 on X; if a new custom
                    // unit now sorts before X, IndexOf finds X at 4, and if X is gone the index
                    // becomes 0.
                    if (index < 0) // Deleted
                        item.PrefIndex = 0;
                    else // May have changed index from re-generation
                        item.PrefIndex = index;
                }
            }
        }

        /// <summary>
        /// Creates the folder, moves a same-named file from the working directory into it, resets
        /// the file's permissions, deserializes it, and returns a new T when nothing was read.
        /// </summary>
        private static T LoadFile<T>(string file, bool serializeUnits = false)
        {
            if (!Directory.Exists(PrefDir))
            {
                Directory.CreateDirectory(PrefDir);
            }

            // A copy already in PrefDir wins; in that case the loose copy is left where it is.
            if (File.Exists(file) && !File.Exists(PrefDir + file))
            {
                File.Move(file, PrefDir + file);
            }

            if (File.Exists(PrefDir + file))
            {
                Helpers.ResetFilePermissions(PrefDir + file);
            }
            // The cast throws if the file holds an object of another type; serializeUnits must
            // match the value used when the file was saved.
            T settings = (T)SerializerHelper.DeserializePreferencesFile(PrefDir + file, serializeUnits);

            // Activator needs a public parameterless constructor on T; without one this fallback
            // throws.
            if (settings == null)
                settings = (T)Activator.CreateInstance(typeof(T));

            return settings;
        }

        /// <summary>
        /// A null value deletes the file, so the next load returns a fresh default instance.
        /// </summary>
        private static void SaveFile<T>(string file, T prefSettings, bool serializeUnits = false)
        {
            string fullPath = PrefDir + file;

            if (prefSettings == null)
            {
                if (File.Exists(fullPath))
                    File.Delete(fullPath);
            }
            else
            {
                SerializerHelper.SerializePreferencesFile(fullPath, prefSettings, serializeUnits);
            }
        }

        private static List<UnitItem> defaultUnits;
        private static WorkflowSettings defaultWorkflowSettings;
        private static ObservableCollection<ColumnInfo> deviceGridColumnInfo;
        private static ObservableCollection<ColumnInfo> datasetGridColumnInfo;
        private static ObservableCollection<ColumnInfo> reportGridColumnInfo;
        private static bool resetLayoutOnExit = true;
    }
}
