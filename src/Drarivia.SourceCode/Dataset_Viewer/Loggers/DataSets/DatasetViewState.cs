/*
 * Presents one channel of a Dataset as a view: readings converted into DBox values in a chosen
 * unit, lazily built status and alarm lists, annotations keyed by zero-based reading index, and
 * cooling flags. The Dataset setter is the single place that attaches and detaches the dataset's
 * DataPointsAdded event and each reading's AnnotationChanged event, so live additions and
 * annotation edits flow back into the view. PrepareValues fills the values in a fixed order
 * (resolution, conversion, range, annotations). OnUnitChanged repeats the first three steps for a
 * new unit. Serialization stores the dataset as an id obtained from the streaming context, plus
 * the channel index and the two annotation sets as arrays, and the protected constructor rebuilds
 * them from those entries.
 */
using VelleNix;
using VelleNix.Channels;
using static VelleNix.Device;
using VelleNix.Units;
using MTCommon.Extensions;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Reports.DSViewStates;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Binds a single channel index of one Dataset to the view state machinery of ViewStateBase.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("DSVS: {Title}, {Dataset.Device}, {Unit}")]
    public class DatasetViewState : ViewStateBase
    {
        /// <summary>
        /// Keys are zero-based reading indexes: the annotation handler converts the reading's
        /// one-based Number, and the loading code uses the loop index.
        /// </summary>
        private readonly AnnotationDictionary _datasetAnnotations = new AnnotationDictionary();

        /// <summary>
        /// Not serialized; Status builds it on first use and UpdateDataset clears it so it is
        /// rebuilt for the new dataset.
        /// </summary>
        [NonSerialized] private IList<ReadingStatus> _status;
        [NonSerialized] private IList<AlarmTypes> _alarms;
        /// <summary>
        /// Assign only through the Dataset property, otherwise the event subscriptions made there
        /// get out of step.
        /// </summary>
        private Dataset _dataset;
        private int _channel;
        /// <summary>
        /// Created on first access through CoolingFlags.
        /// </summary>
        private ObservableDictionary<int, VSAnnotation> _coolingFlags;


        /// <summary>
        /// _channel must be set before anything indexes Dataset.Device.Channels or reads Channel.
        /// The unit goes straight into the base field rather than through Unit. Title falls back to
        /// the channel description when the name is null or whitespace.
        /// </summary>
        public DatasetViewState(Dataset set, int channel, Unit unit)
        {
            this._channel = channel;
            this.Dataset = set;
            this._currentUnit = unit;
            this.ViewBaseUnit = Dataset.Device.Channels[channel].SensorUnit;

            Title = string.IsNullOrWhiteSpace(Channel.Name) ? Channel.Description : Channel.Name;
        }

        /// <summary>
        /// Uses SelectUnit to choose the unit from preferences and the channel's display unit.
        /// </summary>
        public DatasetViewState(Dataset set, int channel)
            : this(set, channel, SelectUnit(set, channel))
        {
        }

        /// <summary>
        /// The base constructor runs first. Entries are enumerated instead of read by name, so a
        /// missing key is skipped; for example, a missing Channel leaves _channel at 0.
        /// </summary>
        protected DatasetViewState(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // Resolved through the streaming context from the id written by GetObjectData.
            Dataset = FetchDataset(info, ctxt);
            VSAnnotation[] coolingFlagList = null;
            VSAnnotation[] annotationList = null;
            foreach (SerializationEntry x in info)
            {
                switch (x.Name)
                {
                    case "Channel":
                        _channel = info.GetInt32("Channel");
                        break;
                    case "CoolingFlagList":
                        coolingFlagList = (VSAnnotation[])info.GetValue("CoolingFlagList", typeof(VSAnnotation[]));
                        break;
                    case "AnnotationList":
                        annotationList = (VSAnnotation[])info.GetValue("AnnotationList", typeof(VSAnnotation[]));
                        break;
                }
            }

            // Both dictionaries are rebuilt using each stored annotation's own Index as the key.
            if (coolingFlagList != null)
                foreach (VSAnnotation o in coolingFlagList)
                    CoolingFlags.Add(o.Index, o);
            if (annotationList != null)
                foreach (VSAnnotation o in annotationList)
                    DatasetAnnotations.Add(o.Index, o);

            // Not serialized, so it is recomputed from the device's current sensor unit.
            this.ViewBaseUnit = Dataset.Device.Channels[this._channel].SensorUnit;

            // If the stored unit no longer passes ValidateUnit against the current sensor unit,
            // the view falls back to that sensor unit. Modified is then cleared so the reset alone
            // does not mark the view as changed.
            if (!ValidateUnit(Unit)) //this only happens after a deserialize
            {
                //set them back to their base unit if it is detected that they might have changed in the config menu
                Unit = Dataset.Device.Channels[this._channel].SensorUnit;
                Modified = false;
            }
        }


        public override IList<DateTime> Time
        {
            get { return Dataset.Time; }
        }

        /// <summary>
        /// Builds the status list for this dataset and channel once and reuses it until
        /// UpdateDataset drops it.
        /// </summary>
        public override IList<ReadingStatus> Status
        {
            get
            {
                if (_status == null)
                    _status = new StatusIterator(Dataset, ChannelIndex);
                return _status;
            }
        }

        /// <summary>
        /// Built once per dataset, like Status.
        /// </summary>
        public override IList<AlarmTypes> Alarms
        {
            get
            {
                if (_alarms == null)
                    _alarms = new AlarmList(Dataset, ChannelIndex);
                return _alarms;
            }
        }

        public Dataset Dataset
        {
            get { return _dataset; }
            // Assigning the same instance again returns early, which prevents a second
            // subscription. The old dataset is detached from DataPointsAdded and from every
            // reading before the new one is attached. Readings added later are subscribed in
            // Dataset_DataPointsAddedEvent. Assigning null only detaches.
            set
            {
                if (_dataset == value)
                    return;

                if (_dataset != null)
                {
                    _dataset.DataPointsAdded -= Dataset_DataPointsAddedEvent;
                    foreach (ReadingValue rv in _dataset.Readings)
                        rv.AnnotationChanged -= reading_AnnotationChanged;
                }
                if (value != null)
                {
                    value.DataPointsAdded += Dataset_DataPointsAddedEvent;
                    foreach (ReadingValue rv in value.Readings)
                        rv.AnnotationChanged += reading_AnnotationChanged;
                }
                _dataset = value;
            }
        }

        public Channel Channel
        {
            // Looked up on the device each time, so it reflects the current channel configuration.
            get { return Dataset.Device.Channels[_channel]; }
        }

        public int ChannelIndex
        {
            get { return _channel; }
        }

        public override string ChannelHeaderText
        {
            get
            {
                // Any mode other than the two named modes falls back to the serial number, the
                // same as SerialNumber mode.
                switch (HeaderMode)
                {
                    case ViewStateHeaderMode.DeviceID:
                        return this.Dataset.Device.ID;
                    case ViewStateHeaderMode.DeviceName:
                        return this.Dataset.Device.Name;
                    case ViewStateHeaderMode.SerialNumber:
                        return this.Dataset.Device.SerialNumber;
                    default:
                        return this.Dataset.Device.SerialNumber;
                }
            }
        }

        public AnnotationDictionary DatasetAnnotations
        {
            get { return this._datasetAnnotations; }
        }

        public ObservableDictionary<int, VSAnnotation> CoolingFlags
        {
            get
            {
                if (_coolingFlags == null)
                    _coolingFlags = new ObservableDictionary<int, VSAnnotation>();
                return _coolingFlags;
            }
        }

        /// <summary>
        /// Creates one empty DBox per reading. Resolution is computed before conversion because the
        /// conversion uses it; the range is updated after the values are filled, and annotations
        /// are loaded last. With no Dataset, the collection stays empty.
        /// </summary>
        protected override void PrepareValues()
        {
            _values = new ObservableCollection<DBox>();
            if (Dataset != null)
            {
                for (int x = 0; x < Dataset.Readings.Count; x++)
                {
                    _values.Add(new DBox());
                }
                UpdatePrecisionResolution();
                ConvertReadings(this._values, Dataset, _channel);
                UpdateRange();
                GetAnnotations();
            }
        }

        /// <summary>
        /// Gets a Unit based on what units a samples has and what the user's preferences have been set to.
        /// </summary>
        /// <param name="set"> The Dataset to extract the units from.</param>
        /// <param name="channel"> The channel index of the sample</param>
        /// <returns></returns>
        public static Unit SelectUnit(Dataset set, int channel)
        {
            // Finds the preference entry whose Name equals the description of the sensor unit's
            // type.
            UnitItem ui = Preferences.Units.FirstOrDefault(a => a.Name == set.Device.Channels[channel].SensorUnit.Type.GetDescription());
            // Pulse mode applies when the sensor counts pulses and the pulse interval setting is
            // anything other than PerPulse.
            bool isPulse = set.Device.Channels[channel].SensorUnit.Base == UnitBase.Count && LORRIRIA.Properties.Settings.Default.PulseInterval != (int)PulseInterval.PerPulse;

            // A PrefIndex of 0 never selects a subitem, and the index must lie inside Subitems.
            if (ui != null && ui.PrefIndex > 0 && ui.Subitems.Count > ui.PrefIndex)
            {
                var x = ui.Subitems[ui.PrefIndex];

                if (x != null)
                {
                    Unit u = x as Unit;
                    // A non-voltage preference is not applied to a channel whose display unit is
                    // voltage. For example, a preferred temperature unit on a voltage display
                    // channel falls through to DisplayUnit.
                    if (u.Type == UnitType.Voltage || set.Device.Channels[channel].DisplayUnit.Type != UnitType.Voltage)
                    {
                        // Counts are shown as a rate over the interval's length in seconds.
                        if (isPulse)
                            return RateUnit.GetRateUnitFromTime(u, Extensions.GetSeconds((PulseInterval)Settings.Default.PulseInterval));
                        return u;
                    }
                }
            }
            // The fallback is the channel's display unit, wrapped as a rate in pulse mode in the
            // same way.
            if (isPulse)
                return RateUnit.GetRateUnitFromTime(set.Device.Channels[channel].DisplayUnit, Extensions.GetSeconds((PulseInterval)Settings.Default.PulseInterval));
            return set.Device.Channels[channel].DisplayUnit;
        }

        /// <summary>
        /// The "Dataset" entry holds the Int64 id returned by StoreObject. If the destination
        /// throws InvalidOperationException, the result is null.
        /// </summary>
        private static Dataset FetchDataset(SerializationInfo info, StreamingContext ctxt)
        {
            Dataset result;
            try
            {
                result = (ctxt.Context as ISerializerDestination).FetchDataset(info.GetInt64("Dataset"));
            }
            catch (InvalidOperationException)
            {
                result = null;
            }
            return result;
        }

        #region Events
        /// <summary>
        /// Only events for this view's channel are handled. An existing entry at the reading's
        /// index is removed rather than updated. Otherwise a new entry is built from the reading's
        /// current annotation text.
        /// </summary>
        private void reading_AnnotationChanged(ReadingValue reading, VelleNix.Helpers.AnnotationChangedEventArgs e)
        {
            if (e.ChannelIndex == ChannelIndex)
            {
                int index = reading.Number - 1;
                if (DatasetAnnotations.ContainsKey(index))
                {
                    DatasetAnnotations.Remove(index);
                    return;
                }
                VSAnnotation ann = new VSAnnotation(index, reading.ChannelValues[ChannelIndex].Annotation);
                DatasetAnnotations.Add(index, ann);
            }
        }

        protected virtual void Dataset_DataPointsAddedEvent(object sender, DataPointsAddedEventArgs e)
        {
            // Events from any dataset other than the current one raise an exception.
            if (sender as Dataset != Dataset)
                throw new InvalidOperationException(ExceptionsRes.DatasetDoesNotMatch);
            var add = new List<DBox>();
            // The new readings are the last e.Values.Count entries. For example, 100 readings
            // after adding 5 gives start 95.
            int start = Dataset.Readings.Count - e.Values.Count;
            DBox tempBox;
            string annotationText = string.Empty;
            var annotations = new List<VSAnnotation>();

            // Each new reading is converted and widens the range. A box overwrites an existing
            // slot when _values already reaches that index; otherwise it is appended. Each new box
            // is also collected for the graph notification.
            for (int x = start; x < Dataset.Readings.Count; x++)
            {
                tempBox = new DBox(ConvertSingleReading(x, Dataset, _channel));
                UpdateRange(tempBox);

                //Insert into the grid

                if (x < this._values.Count)
                    this._values[x] = tempBox;
                else
                    this._values.Add(tempBox);

                //Insert into the graph
                add.Add(tempBox);

                ReadingValue point = Dataset.Readings[x];
                // New readings need the same annotation subscription that the Dataset setter gave
                // to the existing ones.
                point.AnnotationChanged += reading_AnnotationChanged;
                annotationText = point.ChannelValues[_channel].Annotation;
                if (!string.IsNullOrWhiteSpace(annotationText))
                {
                    annotations.Add(new VSAnnotation(x, annotationText));
                }
            }

            // Cleared because _values has just changed.
            _roValues = null;
            // Listeners receive the new boxes before the new annotations are added to
            // DatasetAnnotations.
            OnViewPointsChanged(add);
            foreach (VSAnnotation ann in annotations)
            {
                DatasetAnnotations.Add(ann.Index, ann);
            }

            // Applies only to state channels with a logical base unit, and only when start is
            // greater than 1.
            if (start > 1 && Channel is StateChannel && ViewBaseUnit.Base == UnitBase.Logical)
            {
                if (DatasetAnnotations.ContainsKey(start - 1)) //get the annotation on the last data point before these were added.  for logical data because the new data could change it.
                {
                    DatasetAnnotations[start - 1].AnnotationText = Dataset.Readings[(start - 1)].ChannelValues[_channel].Annotation;
                }
            }

            //if the view was synced to the last point, keep progressing.
            if (IsSelected && this.SelectedIndex == (Values.Count - e.Values.Count) - 1)
            {
                // Follows the newest point. For example, with 100 values after adding 5, a
                // selection at 94 moves to 99.
                SelectedIndex = Values.Count - 1;
            }
            // Marks the view as changed after every batch of added points.
            Modified = true;
        }

        /// <summary>
        /// Records whether the selection sat on the last value before the swap. The setter then
        /// rewires events to the new dataset, and the cached values, status and alarms are dropped
        /// so they are built again from it.
        /// </summary>
        internal void UpdateDataset(Dataset dataset)
        {
            int selectedIndex = this.SelectedIndex;
            bool wasSelected = (selectedIndex == this.Values.Count - 1);

            Dataset = dataset;
            _values = null;
            _status = null;
            _alarms = null;

            OnPropertyChanged("Dataset");

            // A selection at the end follows the new end; any other selection keeps its numeric
            // index.
            if (wasSelected)
            {
                this.SelectedIndex = this.Values.Count - 1;
            }
            else
            {
                this.SelectedIndex = selectedIndex;

            }
        }


        #endregion

        #region Conversion Handling


        /// <summary>
        /// With no Dataset, every unit passes. An engineering unit whose reference is also an
        /// engineering unit is checked two levels down against the sensor type. Otherwise the
        /// reference type, or for a derived unit its base unit's reference type, must be among the
        /// sensor's ConversionTypes.
        /// </summary>
        protected override bool ValidateUnit(Unit newUnit)
        {
            if (newUnit is EngineeringUnit)
            {
                if (Dataset == null) return true;

                Unit u = Dataset.Device.Channels[this._channel].SensorUnit;
                bool valid = true;

                EngineeringUnit myUnit = newUnit as EngineeringUnit;
                if (myUnit.ReferenceUnit is EngineeringUnit)
                {
                    valid &= u.Type == ((EngineeringUnit)myUnit.ReferenceUnit).ReferenceUnit.Type;
                }
                else
                {
                    valid &= u.ConversionTypes.Contains(myUnit.ReferenceUnit.Type);
                }
                return valid;
            }
            else if (newUnit is DerivedUnit)
            {
                return Dataset == null || Dataset.Device.Channels[this._channel].SensorUnit.ConversionTypes.Contains(((DerivedUnit)newUnit).BaseUnit.ReferenceUnit.Type);
            }
            else
            {
                bool isValidTemp = true;
                // A temperature unit on a voltage view also requires the device's thermocouple
                // type to count as a temperature type.
                if (newUnit.Type == UnitType.Temperature && ViewBaseUnit.Type == UnitType.Voltage && Dataset != null)
                {
                    isValidTemp = VelleNix.Extensions.IsTemperature(Dataset.Device.ThermocoupleType);
                }
                return isValidTemp && (Dataset == null || Dataset.Device.Channels[this._channel].SensorUnit.ConversionTypes.Contains(newUnit.Type));
            }
        }

        /// <summary>
        /// Converts every reading of the channel into the given boxes using the current Unit and
        /// Resolution.
        /// </summary>
        protected virtual void ConvertReadings(IList<DBox> values, Dataset set, int channel)
        {
            DatasetConversionHelper.ConvertChannelReadings(values, set, channel, Unit, Resolution);
        }

        /// <summary>
        /// Used for points added live; it uses the same Unit and Resolution as the bulk conversion.
        /// </summary>
        protected virtual double ConvertSingleReading(int index, Dataset set, int channel)
        {
            return DatasetConversionHelper.ConvertSingleReading(index, set, channel, Unit, Resolution);
        }

        /// <summary>
        /// Adds entries only for indexes that are not already present, so annotations restored
        /// during deserialization are kept over the reading text.
        /// </summary>
        protected override void GetAnnotations()
        {
            string annotation = null;
            for (int x = 0; x < Dataset.Readings.Count; x++)
            {
                annotation = Dataset.Readings[x].ChannelValues[_channel].Annotation;
                if (!string.IsNullOrEmpty(annotation))
                {
                    //Add to the data set's annotation dictionary
                    if (!this.DatasetAnnotations.ContainsKey(x))
                        DatasetAnnotations.Add(x, new VSAnnotation(x, annotation));
                }
            }
        }

        private void UpdatePrecisionResolution()
        {
            // Derived from the sensor unit, the channel, the display unit and the device's reading
            // interval in seconds.
            var result = GetPrecisionResolution(this.Channel.SensorUnit, Channel, this.Unit, Dataset.Device.ReadingRate.Seconds);
            Resolution = result.Resolution;
            Precision = result.Precision;
        }

        /// <summary>
        /// Resolution is recomputed before the readings are converted again in place, because the
        /// conversion uses it.
        /// </summary>
        protected override void OnUnitChanged()
        {
            UpdatePrecisionResolution();
            ConvertReadings(Values, Dataset, _channel);
            UpdateRange();
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Keys match the names read by the protected constructor. The dataset is stored as an id
        /// from the context's destination rather than written inline.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Dataset", (context.Context as ISerializerDestination).StoreObject(Dataset));
            info.AddValue("Channel", ChannelIndex);
            info.AddValue("CoolingFlagList", CoolingFlags.Values.ToArray());
            info.AddValue("AnnotationList", DatasetAnnotations.Values.ToArray());
            base.GetObjectData(info, context);
        }
        #endregion

        public override void OnDispose()
        {
            // Detaches this view from the dataset and reading events.
            this.Dataset = null; //calling the custom setter to remove the events
        }
    }
}
