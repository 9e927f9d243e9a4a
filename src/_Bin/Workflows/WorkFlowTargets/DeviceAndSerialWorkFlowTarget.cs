using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using VelleNix;
using LORRIRIA.PrivateLabel;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
    /// <summary>
    /// Device and Serial WorkflowTarget
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "Derived class field comparison.")]
    [Serializable]
    public class DeviceAndSerialWorkFlowTarget : WorkFlowTarget, IEquatable<DeviceAndSerialWorkFlowTarget>
    {
        #region Constants

        /// <summary>
        /// Serial property's string name
        /// </summary>
        private const string SerialPropertyString = "Serial";
        /// <summary>
        /// Model property's string name
        /// </summary>
        private const string ModelPropertyString = "Model";

        #endregion

        #region Fields

        /// <summary>
        /// Holds the id
        /// </summary>
        private string _id;
        /// <summary>
        /// Holds the device name of the target
        /// </summary>
        private string _deviceName;
        /// <summary>
        /// Backing field of <see cref="Model"/>
        /// </summary>
        private Device.DeviceModel _Model;
        /// <summary>
        /// Backing field of <see cref="Serial"/>
        /// </summary>
        private string _Serial;

        #endregion

        #region Constructors

        ///<summary>
        /// Creates a <see cref="DeviceAndSerialWorkFlowTarget"/> to target a specific device serial number
        ///</summary>
        ///<param name="device">Device to create this off of</param>
        public DeviceAndSerialWorkFlowTarget(Device device)
            : this(device.ModelInformation.Model, device.SerialNumber)
        {
            // The chained constructor has already set Model and Serial. Only this constructor sets
            // _id, so only targets built from a device use the name formats that include the ID.
            _id = device.ID;
        }

        ///<summary>
        /// Creates a <see cref="DeviceAndSerialWorkFlowTarget"/> from a serialization stream
        ///</summary>
        ///<param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param>
        ///<param name="context">The destination <see cref="T:System.Runtime.Serialization.StreamingContext"/> for this serialization.</param>
        ///<exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Runtime.Serialization.SerializationInfo.FullTypeName"/> is null or 
        /// <see cref="P:System.Runtime.Serialization.SerializationInfo.AssemblyName"/> is null.</exception>
        ///<exception cref="T:System.Security.SecurityException">The caller does not have the required permission.</exception>
        protected DeviceAndSerialWorkFlowTarget(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Walking the entries means an absent name is skipped rather than making GetString or
            // GetValue throw. A missing entry leaves Serial null or Model at its default.
            var enumerator = info.GetEnumerator();

            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;

                switch (item.Name)
                {
                    case SerialPropertyString:
                        Serial = info.GetString(item.Name);
                        break;

                    case ModelPropertyString:
                        // The value goes through the setter so that _deviceName is looked up
                        // again. If the stored model equals the default value of _Model, the
                        // setter returns early and _deviceName stays null.
                        Model = (Device.DeviceModel)info.GetValue(item.Name, typeof(Device.DeviceModel));
                        break;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of the work flow target
        /// </summary>
        public override string Name
        {
            get
            {
                // An ID made only of whitespace is treated as no ID.
                if (!String.IsNullOrWhiteSpace(_id))
                {
                    // Format arguments: {0} serial, {1} device name, {2} ID.
                    return string.Format(Properties.WorkflowsRes.DeviceSerialTargetNameForID, Serial, _deviceName, _id);
                }

                return string.Format(Properties.WorkflowsRes.DeviceSerialTargetName, Serial, _deviceName);
            }
        }

        ///<summary>
        /// Gets a short name of the work flow target
        ///</summary>
        public override string ShortName
        {
            get
            {
                if (!String.IsNullOrWhiteSpace(_id))
                {
                    return string.Format(Properties.WorkflowsRes.DeviceSerialTargetShortNameForID, Serial, _id);
                }

                // With no ID there is no shorter form, so the full name is used.
                return Name;
            }
        }

        /// <summary>
        /// Gets and sets the model
        /// </summary>
        public Device.DeviceModel Model
        {
            get { return _Model; }
            set
            {
                // An unchanged value returns here, so no change notification is raised.
                if (value == _Model)
                {
                    return;
                }

                _Model = value;
                // The device name depends on the model, and Name depends on the device name, so
                // both notifications are raised.
                _deviceName = PrivateLabel.PrivateLabel.LabelingInformation.GetDefaultDeviceName(value);
                OnPropertyChanged(ModelPropertyString);
                OnPropertyChanged(NamePropertyString);
            }
        }

        /// <summary>
        /// Gets and sets the serial
        /// </summary>
        public string Serial
        {
            get { return _Serial; }
            set
            {
                if (value == _Serial)
                {
                    return;
                }

                _Serial = value;
                OnPropertyChanged(SerialPropertyString);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets a string describing the workflow target
        /// </summary>
        /// <returns>A string describing the workflow target</returns>
        public override string GetDescription()
        {
            return string.Format(Properties.WorkflowsRes.DeviceSerialTargetShortNameForID, Serial, _deviceName);
        }

        /// <summary>
        /// Checks if the WorkflowTarget is valid.
        /// </summary>
        /// <returns>True if the WorkflowTarget is valid, false otherwise</returns>
        public override bool IsValid()
        {
            // A target needs a serial and a device name resolved from its model.
            return !String.IsNullOrWhiteSpace(Serial) && !String.IsNullOrWhiteSpace(_deviceName);
        }

        /// <summary>
        /// Deep clones the WorkflowTarget
        /// </summary>
        /// <returns>A deep clone of the WorkflowTarget</returns>   
        public override WorkFlowTarget Clone()
        {
            // The copy is built through the public constructor, so its device name is looked up
            // again from Model.
            return new DeviceAndSerialWorkFlowTarget(Model, Serial);
        }

        /// <summary>
        /// Checks whether the given device passes the device criteria
        /// </summary>
        /// <param name="d">Device to check for criteria</param>
        /// <returns>True if the device passes criteria, false otherwise</returns>
        public override bool IncludeInRule(Device d)
        {
            // Compared with string.Equals, so case matters. If the device's serial number is null
            // this throws NullReferenceException.
            return d.SerialNumber.Equals(Serial);
        }

        /// <summary>
        /// Checks if this target can be considered a part of the given target(this target does not take precedent)
        /// </summary>
        /// <param name="target">Target to check for similarity with</param>
        /// <returns>True if this target can be considered a part of the given target, false otherwise</returns>
        public override bool IsSimilar(WorkFlowTarget target)
        {
            // The all-devices target covers every device, so this target is always part of it.
            if (target is AllDevicesWorkFlowTarget)
            {
                return true;
            }

            if (target is DeviceAndSerialWorkFlowTarget)
            {
                var t = target as DeviceAndSerialWorkFlowTarget;

                // The serial must match ignoring case and the model must match exactly. If
                // t.Serial is null this throws.
                if (t.Serial.Equals(Serial, StringComparison.OrdinalIgnoreCase)
                    && t.Model == Model)
                {
                    return true;
                }
            }
            else if (target is DeviceTypeWorkFlowTarget)
            {
                // A type target with the same model covers this device whatever its serial.
                if ((target as DeviceTypeWorkFlowTarget).DeviceModel == Model)
                {
                    return true;
                }
            }
            else if (target is SerialWorkFlowTarget)
            {
                // A serial-only target matches on serial alone, with case ignored, whatever the
                // model.
                if ((target as SerialWorkFlowTarget).Serial.Equals(Serial, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            // Any other target type, and null, gives false.
            return false;
        }

        /// <summary>
        /// Populates a serialization object with DeviceAndSerial's properties
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys must stay the same as the names the deserialization constructor matches
            // on.
            info.AddValue(SerialPropertyString, Serial);
            info.AddValue(ModelPropertyString, Model);
        }

        #endregion

        #region IEquatable Interface
        // Required for visual studio rule compliance

        ///<summary>
        ///Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
        ///</summary>
        ///
        ///<returns>
        ///true if the specified object  is equal to the current object; otherwise, false.
        ///</returns>
        ///
        ///<param name="obj">The <see cref="T:System.Object"></see> to compare with the current <see cref="T:System.Object"></see>. </param><filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            return Equals(obj as DeviceAndSerialWorkFlowTarget);
        }

        /// <summary>
        /// Return if the classes are equal, but all of its members are not.
        /// </summary>
        /// <param name="other">Object to compare to</param>
        /// <returns>True if the objects are of the same type and are equal, false otherwise.</returns>
        public bool Equals(DeviceAndSerialWorkFlowTarget other)
        {
            if (other == null)
            {
                return false;
            }

            // Same rule as IsSimilar for two targets of this type: equal model and serial matched
            // ignoring case. _id plays no part.
            return Model == other.Model
                && string.Equals(Serial, other.Serial, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        ///<summary>
        /// Creates a <see cref="DeviceAndSerialWorkFlowTarget"/> for a model and serial number
        ///</summary>
        public DeviceAndSerialWorkFlowTarget(Device.DeviceModel model, string serial)
        {
            // Both values go through the setters so that _deviceName is filled. This does not
            // happen when model equals the default value of _Model, because the setter returns
            // early.
            Model = model;
            Serial = serial;
        }
    }
}
