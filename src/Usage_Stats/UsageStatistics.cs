/*
 * Collects usage counters for the application, plus a snapshot of the host machine, into one
 * object that XmlSerializer can round-trip. The snapshot covers OS, runtime, RAM, screens,
 * cultures, USB driver versions, hashed network adapter addresses and registry OS values. The
 * constructor sets starting values and takes the snapshot. The Append methods are called as
 * devices connect, start, stop, reset, download or stream readings; each finds or creates a
 * per-model LoggerInfoUsageStatistic and raises its counters, while statistic types are tallied in
 * an ItemVoter. Load restores a stored instance from the database, Save writes it back, and Post
 * refreshes the snapshot, turns the serial hash list into a count and submits the XML over HTTP;
 * all three do nothing, or return null, when the CollectUsageStatistics setting is off. Every
 * Append method rethrows critical exceptions and drops all others.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using VelleNix;
using VelleNix.Communications;
using Microsoft.VisualBasic.Devices;
using LORRIRIA.ErrorReporting;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Statistics.StatTypes;

namespace LORRIRIA.UsageStatistics
{
    /// <summary>
    /// Properties marked with XmlAttribute become attributes of the root element. ScreenSizes,
    /// LoggerInfos, StatisticUsages and Ids have no attribute and are written as child elements.
    /// SerialHashes is XmlIgnore, so it is never saved or posted. Because XmlSerializer builds the
    /// object through the parameterless constructor, a loaded instance first gets fresh defaults
    /// and a new system snapshot, and then the stored attributes overwrite them.
    /// </summary>
    public class UsageStatistics
    {
        #region Private Variable Declaration

        /// <summary>
        /// The constructor sets this to -1, as it does for the screen size and RAM count fields.
        /// </summary>
        private int _runTimeSeconds;
        private double _screenSizeX;
        private double _screenSizeY;
        private double _ramCount;
        private bool _internal;
        private string _osPlatform;
        private string _osVersionString;
        private string _osServicePack;
        private int _osArchitecture;
        private string _lorririaVersionString;
        private string _dLLVersionString;
        private string _dddVersionString;
        private int _reportVersion;
        private int _runs;
        private double _totalBootTime;
        /// <summary>
        /// Set to the construction time. On Load the stored attribute replaces it, so a reloaded
        /// collection keeps its first start time.
        /// </summary>
        private DateTime _startOfCollection;
        private DateTime _endOfCollection;
        /// <summary>
        /// Grows by whole seconds each time UpdateRunTime is called.
        /// </summary>
        private int _totalRunTimeSeconds;
        private int _processorCount;
        /// <summary>
        /// Physical memory reported by ComputerInfo.TotalPhysicalMemory, in bytes.
        /// </summary>
        private ulong _totalSystemRam;
        private double _totalRamCount;
        private string _clrVersionString;
        private string _currentCulture;
        private string _currentUiCulture;
        private string _installedUiCulture;
        private string _usbVersion;
        private string _usbApiVersion;
        private string _usbHidVersion;
        private string _usbHidApiVersion;
        private int _screenCount;
        private double _primaryScreenSizeX;
        private double _primaryScreenSizeY;
        private double _totalScreenSizeX;
        private double _totalScreenSizeY;
        /// <summary>
        /// One entry per display, built from the WinForms screen bounds.
        /// </summary>
        private ScreenBounds[] _screenSizes;
        /// <summary>
        /// Holds the invariant-culture string of each distinct serial number hash seen by
        /// AppendConnectionStatistics. It is not serialized, so after Load it starts empty again.
        /// </summary>
        private List<string> _serialHashes;
        /// <summary>
        /// One entry per device model number. It is shared by every device of that model, whatever
        /// its serial.
        /// </summary>
        private List<LoggerInfoUsageStatistic> _loggerInfos;
        /// <summary>
        /// Counts statistic uses keyed by the statistic's runtime type name.
        /// </summary>
        private ItemVoter _statisticUsages;
        private int _totalStartedDevices;
        private int _totalDatasets;
        private int _datasetFolders;
        private int _reportFolders;
        private int _totalReports;
        /// <summary>
        /// Filled only by Post, from the number of entries in the serial hash list at that moment.
        /// </summary>
        private int _uniqueSerials;
        private int _deviceSearchCount;
        private int _datasetSearchCount;
        private int _reportSearchCount;
        private int _newGraphsCreated;
        private int _newDataTablesCreated;
        private int _newStatisticsCreated;
        private int _linkedGraphsCreated;
        private int _linkedDataTablesCreated;
        private int _linkedStatisticsCreated;

        private string _osName;

        /// <summary>
        /// Hashed IDs identifying the network cards of the machine
        /// </summary>
        private string[] _ids;

        #region Extra Registry Information

        /// <summary>
        /// The Release value read from the registry, or -1 when the value can't be read.
        /// </summary>
        private int _dotNetVersionReg;
        /// <summary>
        /// Built as "major.minor" from two registry values. It stays empty unless both can be read.
        /// </summary>
        private string _osVersionReg;
        private string _osCurVerReg;
        private string _osInstallType;
        private string _osReleaseId;
        private string _osEdition;

        private string _windowsUiCulture;
        private string _osDisplayVersion;
        private string _osBuild;
        private string _osBuildNumber;
        private string _osUbr;

        #endregion

        #endregion

        #region Public Properties

        [XmlAttribute("RunTimeSeconds")]
        public int RunTimeSeconds
        {
            get { return _runTimeSeconds; }
            set { _runTimeSeconds = value; }
        }

        [XmlAttribute("ScreenSizeX")]
        public double ScreenSizeX
        {
            get { return _screenSizeX; }
            set { _screenSizeX = value; }
        }

        [XmlAttribute("ScreenSizeY")]
        public double ScreenSizeY
        {
            get { return _screenSizeY; }
            set { _screenSizeY = value; }
        }

        [XmlAttribute("RAMCount")]
        public double RAMCount
        {
            get { return _ramCount; }
            set { _ramCount = value; }
        }

        [XmlAttribute("Internal")]
        public bool Internal
        {
            get { return _internal; }
            set { _internal = value; }
        }

        [XmlAttribute("OSPlatform")]
        public string OSPlatform
        {
            get { return _osPlatform; }
            set { _osPlatform = value; }
        }

        [XmlAttribute("OSVersion")]
        public string OSVersionString
        {
            get { return _osVersionString; }
            set { _osVersionString = value; }
        }

        [XmlAttribute("OSServicePack")]
        public string OSServicePack
        {
            get { return _osServicePack; }
            set { _osServicePack = value; }
        }

        [XmlAttribute("OSArchitecture")]
        public int OSArchitecture
        {
            get { return _osArchitecture; }
            set { _osArchitecture = value; }
        }

        [XmlAttribute("LORRIRIAVersion")]
        public string LORRIRIAVersionString
        {
            get { return _lorririaVersionString; }
            set { _lorririaVersionString = value; }
        }

        [XmlAttribute("DLLVersion")]
        public string DLLVersionString
        {
            get { return _dLLVersionString; }
            set { _dLLVersionString = value; }
        }

        [XmlAttribute("DDDVersion")]
        public string DDDVersionString
        {
            get { return _dddVersionString; }
            set { _dddVersionString = value; }
        }

        [XmlAttribute("ReportVersion")]
        public int ReportVersion
        {
            get { return _reportVersion; }
            set { _reportVersion = value; }
        }
        
        [XmlAttribute("Runs")]
        public int Runs
        {
            get { return _runs; }
            set { _runs = value; }
        }

        [XmlAttribute("TotalBootTime")]
        public double TotalBootTime
        {
            get { return _totalBootTime; }
            set { _totalBootTime = value; }
        }

        /// <summary>
        /// As XML attributes, DateTime values are written in the xs:dateTime text form and parsed
        /// back from it on Load.
        /// </summary>
        [XmlAttribute("StartOfCollection")]
        public DateTime StartOfCollection
        {
            get { return _startOfCollection; }
            set { _startOfCollection = value; }
        }

        [XmlAttribute("EndOfCollection")]
        public DateTime EndOfCollection
        {
            get { return _endOfCollection; }
            set { _endOfCollection = value; }
        }

        [XmlAttribute("TotalRunTimeSeconds")]
        public int TotalRunTimeSeconds
        {
            get { return _totalRunTimeSeconds; }
            set { _totalRunTimeSeconds = value; }
        }

        [XmlAttribute("ProcessorCount")]
        public int ProcessorCount
        {
            get { return _processorCount; }
            set { _processorCount = value; }
        }

        /// <summary>
        /// The unsigned 64-bit value is written as a plain decimal attribute.
        /// </summary>
        [XmlAttribute("TotalSystemRAM")]
        public ulong TotalSystemRAM
        {
            get { return _totalSystemRam; }
            set { _totalSystemRam = value; }
        }

        [XmlAttribute("TotalRAMCount")]
        public double TotalRAMCount
        {
            get { return _totalRamCount; }
            set { _totalRamCount = value; }
        }

        [XmlAttribute("CLRVersionString")]
        public string CLRVersionString
        {
            get { return _clrVersionString; }
            set { _clrVersionString = value; }
        }

        [XmlAttribute("CurrentCulture")]
        public string CurrentCulture
        {
            get { return _currentCulture; }
            set { _currentCulture = value; }
        }

        [XmlAttribute("CurrentUICulture")]
        public string CurrentUICulture
        {
            get { return _currentUiCulture; }
            set { _currentUiCulture = value; }
        }

        [XmlAttribute("InstalledUICulture")]
        public string InstalledUICulture
        {
            get { return _installedUiCulture; }
            set { _installedUiCulture = value; }
        }

        [XmlAttribute("USBVersion")]
        public string USBVersion
        {
            get { return _usbVersion; }
            set { _usbVersion = value; }
        }

        [XmlAttribute("USBAPIVersion")]
        public string USBAPIVersion
        {
            get { return _usbApiVersion; }
            set { _usbApiVersion = value; }
        }

        [XmlAttribute("USBHIDVersion")]
        public string USBHIDVersion
        {
            get { return _usbHidVersion; }
            set { _usbHidVersion = value; }
        }

        [XmlAttribute("USBHIDAPIVersion")]
        public string USBHIDAPIVersion
        {
            get { return _usbHidApiVersion; }
            set { _usbHidApiVersion = value; }
        }

        [XmlAttribute("ScreenCount")]
        public int ScreenCount
        {
            get { return _screenCount; }
            set { _screenCount = value; }
        }

        [XmlAttribute("PrimaryScreenSizeX")]
        public double PrimaryScreenSizeX
        {
            get { return _primaryScreenSizeX; }
            set { _primaryScreenSizeX = value; }
        }

        [XmlAttribute("PrimaryScreenSizeY")]
        public double PrimaryScreenSizeY
        {
            get { return _primaryScreenSizeY; }
            set { _primaryScreenSizeY = value; }
        }

        [XmlAttribute("TotalScreenSizeX")]
        public double TotalScreenSizeX
        {
            get { return _totalScreenSizeX; }
            set { _totalScreenSizeX = value; }
        }

        [XmlAttribute("TotalScreenSizeY")]
        public double TotalScreenSizeY
        {
            get { return _totalScreenSizeY; }
            set { _totalScreenSizeY = value; }
        }

        /// <summary>
        /// Has no XmlAttribute, so the array is written as a nested element with one child per
        /// screen.
        /// </summary>
        public ScreenBounds[] ScreenSizes
        {
            get { return _screenSizes; }
            set { _screenSizes = value; }
        }

        /// <summary>
        /// Excluding the hashes keeps them out of both the saved XML and the posted XML. Only their
        /// count leaves the object, through UniqueSerials.
        /// </summary>
        [XmlIgnore]
        public List<string> SerialHashes
        {
            get { return _serialHashes; }
            set { _serialHashes = value; }
        }
        

        public List<LoggerInfoUsageStatistic> LoggerInfos
        {
            get { return _loggerInfos; }
            set { _loggerInfos = value; }
        }

        public ItemVoter StatisticUsages
        {
            get { return _statisticUsages; }
            set { _statisticUsages = value; }
        }

        [XmlAttribute("TotalStartedDevices")]
        public int TotalStartedDevices
        {
            get { return _totalStartedDevices; }
            set { _totalStartedDevices = value; }
        }

        [XmlAttribute("TotalDatasets")]
        public int TotalDatasets
        {
            get { return _totalDatasets; }
            set { _totalDatasets = value; }
        }

        [XmlAttribute("DatasetFolders")]
        public int DatasetFolders
        {
            get { return _datasetFolders; }
            set { _datasetFolders = value; }
        }

        [XmlAttribute("ReportFolders")]
        public int ReportFolders
        {
            get { return _reportFolders; }
            set { _reportFolders = value; }
        }

        [XmlAttribute("TotalReports")]
        public int TotalReports
        {
            get { return _totalReports; }
            set { _totalReports = value; }
        }

        [XmlAttribute("UniqueSerials")]
        public int UniqueSerials
        {
            get { return _uniqueSerials; }
            set { _uniqueSerials = value; }
        }

        [XmlAttribute("DeviceSearchCount")]
        public int DeviceSearchCount
        {
            get { return _deviceSearchCount; }
            set { _deviceSearchCount = value; }
        }

        [XmlAttribute("DatasetSearchCount")]
        public int DatasetSearchCount
        {
            get { return _datasetSearchCount; }
            set { _datasetSearchCount = value; }
        }

        [XmlAttribute("ReportSearchCount")]
        public int ReportSearchCount
        {
            get { return _reportSearchCount; }
            set { _reportSearchCount = value; }
        }

        [XmlAttribute("NewGraphsCreated")]
        public int NewGraphsCreated
        {
            get { return _newGraphsCreated; }
            set { _newGraphsCreated = value; }
        }

        [XmlAttribute("NewDataTablesCreated")]
        public int NewDataTablesCreated
        {
            get { return _newDataTablesCreated; }
            set { _newDataTablesCreated = value; }
        }

        [XmlAttribute("NewStatisticsCreated")]
        public int NewStatisticsCreated
        {
            get { return _newStatisticsCreated; }
            set { _newStatisticsCreated = value; }
        }

        [XmlAttribute("LinkedGraphsCreated")]
        public int LinkedGraphsCreated
        {
            get { return _linkedGraphsCreated; }
            set { _linkedGraphsCreated = value; }
        }

        [XmlAttribute("LinkedDataTablesCreated")]
        public int LinkedDataTablesCreated
        {
            get { return _linkedDataTablesCreated; }
            set { _linkedDataTablesCreated = value; }
        }

        [XmlAttribute("LinkedStatisticsCreated")]
        public int LinkedStatisticsCreated
        {
            get { return _linkedStatisticsCreated; }
            set { _linkedStatisticsCreated = value; }
        }

        [XmlAttribute("OSName")]
        public string OSName
        {
            get { return _osName; }
            set { _osName = value; }
        }

        /// <summary>
        /// Written as a nested element of strings. It stays null if adapter enumeration failed on a
        /// fresh object.
        /// </summary>
        public string[] Ids
        {
            get { return _ids; }
            set { _ids = value; }
        }

        [XmlAttribute("DotNetVersionReg")]
        public int DotNetVersionReg
        {
            get { return _dotNetVersionReg; }
            set { _dotNetVersionReg = value; }
        }

        [XmlAttribute("OSVersionReg")]
        public string OSVersionReg
        {
            get { return _osVersionReg; }
            set { _osVersionReg = value; }
        }

        [XmlAttribute("OSCurVerReg")]
        public string OSCurVerReg
        {
            get { return _osCurVerReg; }
            set { _osCurVerReg = value; }
        }

        [XmlAttribute("OSInstallType")]
        public string OSInstallType
        {
            get { return _osInstallType; }
            set { _osInstallType = value; }
        }

        [XmlAttribute("OSReleaseId")]
        public string OSReleaseId
        {
            get { return _osReleaseId; }
            set { _osReleaseId = value; }
        }

        [XmlAttribute("OSEdition")]
        public string OSEdition
        {
            get { return _osEdition; }
            set { _osEdition = value; }
        }

        [XmlAttribute("WindowsUICulture")]
        public string WindowsUICulture
        {
            get { return _windowsUiCulture; }
            set { _windowsUiCulture = value; }
        }

        [XmlAttribute("OSDisplayVersion")]
        public string OSDisplayVersion
        {
            get { return _osDisplayVersion; }
            set { _osDisplayVersion = value; }
        }

        [XmlAttribute("OSBuild")]
        public string OSBuild
        {
            get { return _osBuild; }
            set { _osBuild = value; }
        }

        [XmlAttribute("OSBuildNumber")]
        public string OSBuildNumber
        {
            get { return _osBuildNumber; }
            set { _osBuildNumber = value; }
        }

        [XmlAttribute("OSUbr")]
        public string OSUbr
        {
            get { return _osUbr; }
            set { _osUbr = value; }
        }

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// The system snapshot is taken last, so its values overwrite nothing set earlier here.
        /// Deserialization also runs this constructor.
        /// </summary>
        public UsageStatistics()
        {
            ScreenSizeX = ScreenSizeY = -1;
            RunTimeSeconds = -1;
            RAMCount = -1;

            // These counters are already zero by default. On a loaded object the stored values
            // replace these zeros.
            DeviceSearchCount = DatasetSearchCount = ReportSearchCount = NewGraphsCreated = NewDataTablesCreated = NewStatisticsCreated = LinkedGraphsCreated = LinkedDataTablesCreated = LinkedStatisticsCreated = 0;

            StartOfCollection = DateTime.Now;

            SerialHashes = new List<string>();

            LoggerInfos = new List<LoggerInfoUsageStatistic>();

            StatisticUsages = new ItemVoter();

            UpdateSystemInfo();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the time elapsed since startTime, with the fraction cut off: a span of 90.7 s adds
        /// 90. Each call adds the whole span from startTime, so two calls with the same start count
        /// the overlap twice.
        /// </summary>
        public void UpdateRunTime(DateTime startTime)
        {
            TimeSpan runTime = DateTime.Now - startTime;

            // The cast truncates toward zero and runs unchecked. A start time in the future gives
            // a negative span and lowers the total.
            TotalRunTimeSeconds += (int) runTime.TotalSeconds;
        }

        /// <summary>
        /// Tallies by concrete class name, found with a linear search. Two uses of the same
        /// statistic type give one entry with Count 2. A null statistic throws inside the try and
        /// is dropped, because the exception is not critical.
        /// </summary>
        public void AppendStatisticUse(Statistic statistic)
        {
            try
            {
                string statTypeName = statistic.GetType().Name;

                ItemVote itemName = this.StatisticUsages.FirstOrDefault(a => a.Name == statTypeName);

                if (itemName == null)
                {
                    itemName = new ItemVote {Name = statTypeName};

                    this.StatisticUsages.Add(itemName);
                }

                itemName.Count++;
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                    throw;
            }
        }

        /// <summary>
        /// Raises the per-model connection count and then records the device's serial hash. If the
        /// device or its model information is null, the exception is caught before anything
        /// changes.
        /// </summary>
        public void AppendConnectionStatistics(Device device)
        {
            try
            {
                LoggerInfoUsageStatistic info = AddOrUpdateDeviceUsageInfo(device);

                var connectionCount = info.ConnectionCount;
                info.ConnectionCount = connectionCount + 1;

                UpdateSerialHash(device.SerialNumber);
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                    throw;
            }
        }

        /// <summary>
        /// Hashes the serial with string.GetHashCode and stores the number as invariant text, so a
        /// hash of -12345 is always kept as "-12345". Contains on the list prevents duplicates. Two
        /// serials with the same hash are counted once.
        /// </summary>
        private void UpdateSerialHash(string serialNumber)
        {
            int serialHash = serialNumber.GetHashCode();

            if (!SerialHashes.Contains(serialHash.ToString(CultureInfo.InvariantCulture)))
                SerialHashes.Add(serialHash.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Raises the per-model stop count, creating the model entry on first use.
        /// </summary>
        public void AppendStopStatistics(Device device)
        {
            try
            {
                LoggerInfoUsageStatistic info = AddOrUpdateDeviceUsageInfo(device);

                var stopCount = info.StopCount;
                info.StopCount = stopCount + 1;
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                    throw;
            }
        }

        /// <summary>
        /// Raises the per-model reset count, creating the model entry on first use.
        /// </summary>
        public void AppendResetStatistics(Device device)
        {
            try
            {
                LoggerInfoUsageStatistic info = AddOrUpdateDeviceUsageInfo(device);

                var resetCount = info.ResetCount;
                info.ResetCount = resetCount + 1;
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                    throw;
            }
        }

        /// <summary>
        /// Counts one download for the dataset's device model and feeds the number of readings into
        /// that model's ReadingCount aggregate. Then, for each channel index, it feeds every
        /// reading's value into ChannelStats at that index. For example, 3 channels and 100
        /// readings give 300 UpdateValues calls. ChannelStats was sized from the channel count of
        /// the first device of this model that was seen.
        /// </summary>
        public void AppendDownloadStatistics(Dataset dSet)
        {
            try
            {
                LoggerInfoUsageStatistic info = AddOrUpdateDeviceUsageInfo(dSet.Device);

                var downloadCount = info.DownloadCount;
                info.DownloadCount = downloadCount + 1;

                info.ReadingCount.UpdateValues(dSet.Readings.Count);

                //Iterate over the variables on the dataset
                for (int i = 0; i < dSet.Device.Channels.Count; i++)
                {
                    // The for-loop variable is copied so the Select lambda reads this iteration's
                    // index and not a shared, changing variable.
                    int channelIndex = i;
                    foreach (double singleReading in dSet.Readings.Select(b => b.ChannelValues[channelIndex].Value))
                    {
                        info.ChannelStats[i].UpdateValues(singleReading);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                    throw;
            }
        }

        /// <summary>
        /// Only makes sure the model has an entry. No counter on it changes.
        /// </summary>
        public void AppendDownloadStatistics(Device device)
        {
            try
            {
                AddOrUpdateDeviceUsageInfo(device); // the download is counted with its dataset
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                    throw;
            }
        }

        /// <summary>
        /// TotalRealtimePoints grows by the number of reading rows, not rows times channels. Only
        /// enabled channels feed ChannelStats, so 10 readings with channels 0 and 2 of 3 enabled
        /// give 20 UpdateValues calls.
        /// </summary>
        public void AppendRealTimeReadingStatistics(Device device, IList<Device.ReadingValue> readings)
        {
            try
            {
                LoggerInfoUsageStatistic info = AddOrUpdateDeviceUsageInfo(device);

                info.TotalRealtimePoints += readings.Count;

                //Iterate over the enabled channels of the device
                for (int i = 0; i < device.Channels.Count; i++)
                {
                    if (device.Channels[i].Enabled)
                    {
                        // A per-iteration copy for the lambda, for the same reason as in
                        // AppendDownloadStatistics.
                        int channelIndex = i;
                        foreach (double r in readings.Select(b => b.ChannelValues[channelIndex].Value))
                        {
                            info.ChannelStats[i].UpdateValues(r);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                    throw;
            }
        }

        /// <summary>
        /// The kind of start passed through to the per-model entry's UpdateInfoStart.
        /// </summary>
        public enum StartType { FullStart, QuickStart, BatchStart, RealTimeStart };

        /// <summary>
        /// Raises the overall started-devices counter first and then the per-model start data. If
        /// the per-model step throws, the overall count has already risen.
        /// </summary>
        public void AppendStartStatistics(Device sender, StartType type)
        {
            try
            {
                int startCount = TotalStartedDevices;
                TotalStartedDevices = startCount + 1;

                AddOrUpdateDeviceUsageInfoStart(sender, type);
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                    throw;
            }
        }

        /// <summary>
        /// Finds the entry for the device's model number, or adds a new one. A new entry gets one
        /// empty ChannelInfoUsageStatistic per device channel, in channel order, so ChannelStats[i]
        /// lines up with channel i. Exceptions from a null device or null model information go out
        /// to the calling Append method's handler.
        /// </summary>
        private LoggerInfoUsageStatistic AddOrUpdateDeviceUsageInfo(Device device)
        {
            LoggerInfoUsageStatistic info = this.LoggerInfos.FirstOrDefault(a => a.Model == (int) device.ModelInformation.Model);

            if (info == null)
            {
                info = new LoggerInfoUsageStatistic {Model = (int) device.ModelInformation.Model};

                foreach (VelleNix.Channels.Channel channel in device.Channels)
                {
                    info.ChannelStats.Add(new ChannelInfoUsageStatistic());
                }

                LoggerInfos.Add(info);
            }

            return info;
        }

        /// <summary>
        /// Passes the device and the start type on to the model's entry, creating the entry first
        /// if needed.
        /// </summary>
        private void AddOrUpdateDeviceUsageInfoStart(Device sender, StartType type)
        {
            AddOrUpdateDeviceUsageInfo(sender).UpdateInfoStart(sender, type);
        }

        /// <summary>
        /// Returns null when collection is turned off, when the database has nothing stored, or
        /// when loading or deserializing fails with a non-critical exception. Callers must handle
        /// all three cases.
        /// </summary>
        public static UsageStatistics Load()
        {
            try
            {
                if (!Settings.Default.CollectUsageStatistics)
                {
                    return null;
                }

                string xmlCollection = MTDB.LoadUsageStatistics();

                if (xmlCollection == null)
                {
                    return null;
                }

                // Deserialization goes through the constructor, so the system snapshot comes from
                // this machine now wherever the stored XML did not supply a value.
                return LORRIRIA.Helper_Classes.XMLSerializationHelpers.Deserialize<UsageStatistics>(xmlCollection);
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                    throw;
            }

            return null;
        }

        /// <summary>
        /// Overwrites the machine snapshot each time it runs, from the constructor and again from
        /// Post, so the posted values describe the machine at posting time. Only the OS name and
        /// the adapter hashing are guarded. If either fails, the previous value is kept.
        /// </summary>
        public void UpdateSystemInfo()
        {
            ReportVersion = 7;

            Internal = Helpers.IsNetworkInternal;

            ComputerInfo ci = new ComputerInfo();

            // The version of the process's entry assembly.
            LORRIRIAVersionString = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();

            // The version of the assembly that defines AssemblyReferenceDummy.
            DLLVersionString = System.Reflection.Assembly.GetAssembly(typeof(VelleNix.AssemblyReferenceDummy)).GetName().Version.ToString();

            CLRVersionString = Environment.Version.ToString();

            ProcessorCount = Environment.ProcessorCount;

            PlatformID platform = Environment.OSVersion.Platform;
            OSPlatform = platform.ToString();
            OSVersionString = Environment.OSVersion.Version.ToString();
            try
            {
                OSName = ci.OSFullName;
            }
            catch{}
            OSServicePack = Environment.OSVersion.ServicePack;
            // Records 64 or 32 from the OS bitness, not from the bitness of this process.
            OSArchitecture = Environment.Is64BitOperatingSystem ? 64 : 32;
            TotalSystemRAM = ci.TotalPhysicalMemory;
            // The new thread is never started. Only its CurrentUICulture is read, which gives the
            // UI culture a fresh thread starts with. This can differ from the current thread's
            // culture if the application changed it.
            Thread cultureThread = new Thread(() => { });

            WindowsUICulture = cultureThread.CurrentUICulture.ToString();

            CurrentCulture = CultureInfo.CurrentCulture.ToString();
            CurrentUICulture = CultureInfo.CurrentUICulture.ToString();
            InstalledUICulture = CultureInfo.InstalledUICulture.ToString();

            // Driver and DLL version strings reported by the two USB interface classes.
            USBVersion = CP2102_USB.DriverVersionString;
            USBAPIVersion = CP2102_USB.DLLVersionString;
            USBHIDVersion = CP2110.DriverVersionString;
            USBHIDAPIVersion = CP2110.DLLVersionString;

            ScreenCount = Screen.AllScreens.Length;

            // WPF SystemParameters report sizes in device-independent units, while ScreenSizes
            // below uses WinForms pixel bounds. On scaled displays the two sets of numbers can
            // differ.
            PrimaryScreenSizeX = SystemParameters.PrimaryScreenWidth;
            PrimaryScreenSizeY = SystemParameters.PrimaryScreenHeight;
            TotalScreenSizeX = SystemParameters.VirtualScreenWidth;
            TotalScreenSizeY = SystemParameters.VirtualScreenHeight;

            ScreenSizes = Screen.AllScreens.Select(a => ScreenBounds.FromRectangle(a.Bounds)).ToArray();

            try
            {
                // Only Ethernet and Wi-Fi adapters are included, so loopback, tunnel and other
                // adapter types add no ID.
                List<NetworkInterfaceType> validNetworkTypes = new List<NetworkInterfaceType>
                {
                    NetworkInterfaceType.Ethernet,
                    NetworkInterfaceType.Wireless80211
                };

                SHA1CryptoServiceProvider hasher = new SHA1CryptoServiceProvider();

                // Each adapter's physical address bytes are SHA-1 hashed and Base64 encoded. A
                // 20-byte digest always becomes a 28-character string, so only the digest is
                // stored and not the raw address. If enumeration throws, Ids keeps its previous
                // value.
                Ids = NetworkInterface.GetAllNetworkInterfaces()
                            .Where(a => validNetworkTypes.Contains(a.NetworkInterfaceType))
                            .Select(a => Convert.ToBase64String(hasher.ComputeHash(a.GetPhysicalAddress().GetAddressBytes()))).ToArray();
            }
            catch
            {
            }

            // Reads the Release value under the .NET Framework 4 Full setup key and stores it
            // unchanged, or -1 when it can't be read.
            int dotNetVersionReg;
            if (Helpers.TryGetHKLMValue(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full", @"Release", out dotNetVersionReg))
                DotNetVersionReg = dotNetVersionReg;
            else DotNetVersionReg = -1;

            // These four are cleared before reading, so a missing registry value leaves an empty
            // string and not a stale or loaded one. OSEdition and the fields read after it are not
            // cleared and keep their earlier value when a read fails.
            OSVersionReg = string.Empty;
            OSCurVerReg = string.Empty;
            OSInstallType = string.Empty;
            OSReleaseId = string.Empty;

            const string tempPath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
            int currentMajor, currentMinor;
            // Needs both numbers. For example, major 3 and minor 1 give "3.1".
            if (Helpers.TryGetHKLMValue(tempPath, @"CurrentMajorVersionNumber", out currentMajor))
            {
                if (Helpers.TryGetHKLMValue(tempPath, @"CurrentMinorVersionNumber", out currentMinor))
                {
                    OSVersionReg = $@"{currentMajor}.{currentMinor}";
                }
            }
            string curVer;
            if (Helpers.TryGetHKLMValue(tempPath, @"CurrentVersion", out curVer))
            {
                OSCurVerReg = curVer;
            }
            string installType;
            if (Helpers.TryGetHKLMValue(tempPath, @"InstallationType", out installType))
            {
                OSInstallType = installType;
            }
            string releaseId;
            if (Helpers.TryGetHKLMValue(tempPath, @"ReleaseId", out releaseId))
            {
                OSReleaseId = releaseId;
            }
            string edition;
            if (Helpers.TryGetHKLMValue(tempPath, @"EditionID", out edition))
            {
                OSEdition = edition;
            }
            string displayVersion;
            if (Helpers.TryGetHKLMValue(tempPath, @"DisplayVersion", out displayVersion))
            {
                OSDisplayVersion = displayVersion;
            }
            string currentBuild;
            if (Helpers.TryGetHKLMValue(tempPath, @"CurrentBuild", out currentBuild))
            {
                OSBuild = currentBuild;
            }
            string buildNumber;
            if (Helpers.TryGetHKLMValue(tempPath, @"CurrentBuildNumber", out buildNumber))
            {
                OSBuildNumber = buildNumber;
            }
            int ubrVersionValue;
            // Read as an integer and stored as text.
            if (Helpers.TryGetHKLMValue(tempPath, @"UBR", out ubrVersionValue))
            {
                OSUbr = ubrVersionValue.ToString();
            }
        }

        /// <summary>
        /// Serializes the whole object, including the current snapshot, and hands it to the
        /// database only when collection is on. SerialHashes is excluded by XmlIgnore.
        /// </summary>
        public void Save()
        {
            if (Settings.Default.CollectUsageStatistics)
            {
                string xmlCollection = LORRIRIA.Helper_Classes.XMLSerializationHelpers.Serialize(this);

                MTDB.SaveUsageStatistics(xmlCollection);
            }
        }

        /// <summary>
        /// The steps run in order: stamp the end time, replace the hash list with its count,
        /// refresh the snapshot, serialize, submit. Counters are not reset, so a second Post sends
        /// the running totals again.
        /// </summary>
        public void Post()
        {
            if (Settings.Default.CollectUsageStatistics)
            {
                // Update to reflect closing
                EndOfCollection = DateTime.Now;

                //Remove the unique serial numbers to avoid reporting them.
                UniqueSerials = SerialHashes.Count;
                // After this, UniqueSerials on a later Post counts only serials connected since
                // this one.
                SerialHashes.Clear();

                // Refreshing here means the posted machine details match the machine at send time,
                // not the machine at load time.
                UpdateSystemInfo();

                string xmlCollection = LORRIRIA.Helper_Classes.XMLSerializationHelpers.Serialize(this);

                HTTPErrorReporter.SubmitUsageStatistics(xmlCollection);
            }
        }

        #endregion
    }
}
