using DeviceModel = VelleNix.Device.DeviceModel;
using VelleNix.Units;
using MTCommon.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace LORRIRIA.Alarming
{
    /// <summary>
    /// Alarm condition for a given devices serial number, channel, and threshold.
    /// </summary>
    [Serializable]
    public class AlarmCondition : MTCommon.NotifyPropertyChangedBase, IAlarmPart, ISerializable
    {
        #region Fields

        /// <summary>
        /// The channel index for this condition.
        /// </summary>
        private int _conditionIndex;

        /// <summary>
        /// Alarm condition threshold.
        /// </summary>
        private AlarmRuleThreshold _threshold;

        /// <summary>
        /// Alarm threshold reading.
        /// </summary>
        private double _reading;

        /// <summary>
        /// Unit for display.
        /// </summary>
        private Unit _unit;

        /// <summary>
        /// Gets the Alarm Rule Threshold Interval
        /// </summary>
        private AlarmRuleThresholdInterval _interval;

        /// <summary>
        /// Time interval for no communication threshold.
        /// </summary>
        private int _amount = 1;

        /// <summary>
        /// Collection of units to list to the user.
        /// </summary>
        [NonSerialized]
        private ObservableCollection<Unit> _channelUnits;

        /// <summary>
        /// This conditions device.
        /// </summary>
        private ConditionDevice _conditionDevice;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the AlarmCondition class.
        /// </summary>
        public AlarmCondition()
        {
            // Starts empty so bindings have a list before any device is set; UpdateUnits replaces
            // it once a valid channel is known.
            ChannelUnits = new ObservableCollection<Unit>();
        }

        /// <summary>
        /// Initializes a new instance of the AlarmCondition  class with seriailized data.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        private AlarmCondition(SerializationInfo info, StreamingContext context) : this()
        {
            // Values are gathered first because the device can only be built once both model and
            // serial are read, and entries may arrive in any order.
            DeviceModel model = default(DeviceModel);
            string serial = string.Empty;
            bool isEU = false;
            Unit thresholdUnit = null;
            UnitBase thresholdUnitBase = default(UnitBase);

            // Walking the entries, rather than asking for each name, means a missing entry is
            // skipped and its default is kept instead of throwing.
            foreach (SerializationEntry item in info)
            {
                switch (item.Name)
                {
                    case "conditionModel":
                        model = (DeviceModel)info.GetValue("conditionModel", typeof(DeviceModel));
                        break;

                    case "conditionSerial":
                        serial = info.GetString("conditionSerial");
                        break;

                    // Accepted and ignored; the device is rebuilt from model and serial below.
                    case "conditionDevice":
                        break;

                    case "conditionIndex":
                        // Set while ConditionDevice is still null, so no units are filled yet. The
                        // ConditionDevice setter below keeps this index if it lies in
                        // 0..Channels.Count.
                        ConditionIndex = info.GetInt32("conditionIndex");
                        break;

                    case "isEUUnit":
                        isEU = info.GetBoolean("isEUUnit");
                        break;

                    case "conditionUnit":
                        thresholdUnit = (Unit)info.GetValue("conditionUnit", typeof(Unit));
                        break;

                    case "thresholdUnitUnitBase":
                        thresholdUnitBase = (UnitBase)info.GetValue("thresholdUnitUnitBase", typeof(UnitBase));
                        break;

                    case "conditionThreshold":
                        Threshold = (AlarmRuleThreshold)info.GetValue("conditionThreshold", typeof(AlarmRuleThreshold));
                        break;

                    case "conditionReading":
                        Reading = info.GetDouble("conditionReading");
                        break;

                    case "conditionAmount":
                        Amount = info.GetInt32("conditionAmount");
                        break;

                    case "conditionInterval":
                        Interval = (AlarmRuleThresholdInterval)info.GetValue("conditionInterval", typeof(AlarmRuleThresholdInterval));
                        break;
                }
            }

            // With no previous device, the setter keeps the read index as it is and only
            // range-checks it. It then picks the channel's display unit.
            ConditionDevice = new ConditionDevice(model, serial);

            // Engineering and derived units are stored whole; any other unit is stored only by its
            // base and rebuilt from it. With neither, the display unit chosen by the setter stays.
            if (thresholdUnit != null && isEU)
            {
                UpdateUnits(thresholdUnit);
            }
            else if (thresholdUnitBase != default(UnitBase))
            {
                UpdateUnits(Unit.GetUnitFromBase(thresholdUnitBase));
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets if this condition is a 'No Readings Received' condition.
        /// </summary>
        public bool IsNoReadingsCheck
        {
            // The No Readings Received check is encoded as the index one past the last channel. On
            // a four-channel device, 0 to 3 are channels and 4 is this check.
            get { return _conditionDevice != null && _conditionIndex == _conditionDevice.Device.Channels.Count; }
        }

        /// <summary>
        /// Gets or sets the device for this condition.
        /// </summary>
        public ConditionDevice ConditionDevice
        {
            get { return _conditionDevice; }
            set
            {
                // Null is ignored, so once set the device can be changed but not cleared.
                if (value == null)
                {
                    return;
                }
                int index = _conditionIndex; // the channel box, refilled for the new device, clears its choice
                // An oldCount of -1 means there was no previous device; the index then passes
                // through and is only range-checked below. Example: old device with 4 channels,
                // index 4, new device with 2 channels gives index 2.
                int oldCount = _conditionDevice == null ? -1 : _conditionDevice.Device.Channels.Count, count = value.Device.Channels.Count;
                if (oldCount >= 0 && index == oldCount)
                    index = count; // No readings stays No readings
                else if (oldCount >= 0 && index == count)
                    index = 0; // a channel the new device lacks
                // Assigned before UpdateUnits, which reads the channels of the new device.
                _conditionDevice = value;
                OnPropertyChanged("ConditionDevice");

                // Uses the old index. If that is out of range for the new device nothing changes
                // here, and the ConditionIndex assignment below refreshes the units again.
                UpdateUnits(_unit);

                // The valid range is 0 to Channels.Count inclusive, the top value being the no
                // readings check.
                if (index < 0 || index > _conditionDevice.Device.Channels.Count)
                {
                    ConditionIndex = 0;
                }
                else
                {
                    ConditionIndex = index;
                }
            }
        }

        /// <summary>
        /// Gets or sets the channel index for this condition.
        /// </summary>
        public int ConditionIndex
        {
            get { return _conditionIndex; }
            set
            {
                // Not range-checked. An index outside the channels, the no readings index
                // included, leaves ChannelUnits and Unit as they were.
                _conditionIndex = value;
                OnPropertyChanged("ConditionIndex");
                this.UpdateUnits(_unit);
            }
        }

        /// <summary>
        /// Gets or sets the alarm threshold.
        /// </summary>
        public AlarmRuleThreshold Threshold
        {
            get { return _threshold; }
            set
            {
                _threshold = value;
                OnPropertyChanged("Threshold");
            }
        }

        /// <summary>
        /// Gets or sets the alarm reading.
        /// </summary>
        public double Reading
        {
            get { return _reading; }
            set
            {
                _reading = value;
                OnPropertyChanged("Reading");
            }
        }

        /// <summary>
        /// Gets or sets the amount of time before no communication is triggered.
        /// </summary>
        public int Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                OnPropertyChanged("Amount");
            }
        }

        /// <summary>
        /// Gets or sets a collections of units for the device channel datatype.
        /// </summary>
        public ObservableCollection<Unit> ChannelUnits
        {
            get { return _channelUnits; }
            set
            {
                _channelUnits = value;
                this.OnPropertyChanged("ChannelUnits");
            }
        }

        /// <summary>
        /// Gets or sets the selected unit for the reading.
        /// </summary>
        public Unit Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                OnPropertyChanged("Unit");
            }
        }

        /// <summary>
        /// Gets the Alarm Rule Threshold Interval
        /// </summary>
        public AlarmRuleThresholdInterval Interval
        {
            get { return _interval; }
            set
            {
                _interval = value;
                this.OnPropertyChanged("Interval");
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Converts this condition and gets it in a string format.
        /// </summary>
        /// <returns>This condition string format.</returns>
        public override string ToString()
        {
            if (IsNoReadingsCheck)
            {
                string norType = Properties.Resources.NoReadingsReceivedFormat;
                // The resource format gets the amount as {0} and the interval as {1}.
                return string.Format(norType, _amount, _interval);
            }
            else
            {
                return string.Format("{0} {1} {2} {3}",
                _conditionDevice != null ? _conditionDevice.Serial : Properties.Resources.Unknown,
                _threshold.GetDescription(), _reading, _unit);
            }
        }

        /// <summary>
        /// Updates the units for this condition.
        /// </summary>
        /// <param name="unit">Unit to attempt to make the new selected unit.</param>
        private void UpdateUnits(Unit unit)
        {
            // Keeps the requested unit if the channel offers it, otherwise falls back to the
            // channel's display unit.
            if (this.ConditionDevice != null)
            {
                if (this.ConditionDevice.Device != null && ConditionIndex > -1 && ConditionIndex < ConditionDevice.Device.Channels.Count)
                {
                    var channel = ConditionDevice.Device.Channels[ConditionIndex];
                    // A new collection each time, so bindings to ChannelUnits get a change
                    // notification.
                    this.ChannelUnits = new ObservableCollection<Unit>(channel.SensorUnit.AllConversionsEU());
                    // The matching entry from the list is selected rather than the argument, so
                    // the selection is always an item of ChannelUnits.
                    var match = this.ChannelUnits.FirstOrDefault(s => s.Equals(unit));

                    if (unit != null && match != null)
                    {
                        this.Unit = match;
                    }
                    else
                    {
                        this.Unit = channel.DisplayUnit;
                    }
                }
            }
        }
     
        /// <summary>
        /// Gets time threshold value in seconds
        /// </summary>
        /// <returns>seconds</returns>
        public double GetTimeThresholdInSeconds()
        {
            // Example: 5 Minutes gives 300 and 2 Hours gives 7200. Any other interval is taken as
            // seconds.
            switch (_interval)
            {               
                case AlarmRuleThresholdInterval.Seconds:
                    return _amount;
                case AlarmRuleThresholdInterval.Minutes:
                    return _amount * 60;                      
                case AlarmRuleThresholdInterval.Hours:
                    return _amount * (60 * 60);      
                default:
                    return _amount;
            }
        }

        /// <summary>
        /// Determines whether this condition is equal to the object.
        /// </summary>
        /// <param name="obj">Object to be evaluated for equality.</param>
        /// <returns>True if equal, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // Devices match by model and serial, and the channel index must match. A no readings
            // check, or a condition without a device, compares only amount and interval. Otherwise
            // threshold, reading and unit are compared, plus amount and interval unless the
            // threshold is ChangesBy.
            AlarmCondition c = obj as AlarmCondition;

            if (c == null)
            {
                return false;
            }

            if ((ConditionDevice == null) != (c.ConditionDevice == null) ||
                (ConditionDevice != null && ConditionDevice.Device == null) != (c.ConditionDevice != null && c.ConditionDevice.Device == null) ||
                (ConditionDevice != null && c.ConditionDevice != null && !ConditionDevice.Equals(c.ConditionDevice)) ||
                c.ConditionIndex != this.ConditionIndex)
            {
                return false;
            }

            // Reaching here with ConditionDevice null means both sides have none.
            if (ConditionDevice == null || ConditionIndex == ConditionDevice.Device.Channels.Count)
            {
                return Amount == c.Amount && Interval == c.Interval;
            }
            else
            {
                return Threshold == c.Threshold && Reading == c.Reading && Unit == c.Unit
                    && (c.Threshold == AlarmRuleThreshold.ChangesBy || (Amount == c.Amount && Interval == c.Interval));
            }
        }

        /// <summary>
        /// Gets the hash code for this condition.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gets a clone of this condition without the values.
        /// </summary>
        /// <returns>The clone without the values.</returns>
        public IAlarmPart GetBasicClone()
        {
            // Reading and Amount are not copied and keep their defaults of 0 and 1. A device with
            // an ID is wrapped again around the same Device; one without gets a fresh virtual
            // device of the same model and serial.
            ConditionDevice device = null;
            if (ConditionDevice != null)
            {
                device = !string.IsNullOrWhiteSpace(ConditionDevice.ID) ? new ConditionDevice(ConditionDevice.Device) : new ConditionDevice(ConditionDevice.Device.ModelInformation.Model, ConditionDevice.Serial);
            }

            // Initializer order matters: the device comes first so the ConditionIndex setter can
            // fill units, then Unit restores the selection. A null device is ignored by the
            // setter.
            AlarmCondition condition = new AlarmCondition()
            {
                ConditionDevice = device,
                ChannelUnits = new ObservableCollection<Unit>(this.ChannelUnits),
                ConditionIndex = this.ConditionIndex,
                Unit = this.Unit,
                Threshold = this.Threshold,
                Interval = this.Interval,
            };

            return condition;
        }

        /// <summary>
        /// Populates a <see cref="System.Runtime.Serialization.SerializationInfo"/> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="System.Runtime.Serialization.StreamingContext"/>) for this serialization.</param>
        /// <exception cref="System.ArgumentNullException">The info parameter is a null reference (Nothing in Visual Basic).</exception>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            bool isEU;
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // ConditionDevice must be set before serializing, as it is dereferenced without a
            // check. Only model and serial are written, and the device is rebuilt from them on
            // load.
            info.AddValue("conditionModel", ConditionDevice.Device.ModelInformation.Model);       
            info.AddValue("conditionSerial", ConditionDevice.Serial);
            info.AddValue("conditionIndex", ConditionIndex);
            info.AddValue("conditionThreshold", Threshold);
            info.AddValue("conditionReading", Reading);
            info.AddValue("conditionAmount", Amount);
            info.AddValue("conditionInterval", Interval);

            // With no unit, neither isEUUnit nor a unit is written, and on load the channel's
            // display unit is used.
            if (Unit != null)
            {
                isEU = Unit is EngineeringUnit || Unit is DerivedUnit;
                info.AddValue("isEUUnit", isEU);

                if (isEU)
                {
                    info.AddValue("conditionUnit", Unit);
                }
                else
                {
                    info.AddValue("thresholdUnitUnitBase", Unit.Base);
                }
            }
        }

        #endregion Methods
    }
}
