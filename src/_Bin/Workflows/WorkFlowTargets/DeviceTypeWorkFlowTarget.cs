using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using VelleNix;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
    /// <summary>
    /// Device Type WorkflowTarget
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "Derived class field comparison.")]
    [Serializable]
    public class DeviceTypeWorkFlowTarget : WorkFlowTarget, IEquatable<DeviceTypeWorkFlowTarget>
    {
        #region Constants

        /// <summary>
        /// Device Model property's string name
        /// </summary>
        private const string DeviceModelPropertyString = "DeviceModel";

        #endregion

        #region Fields

        /// <summary>
        /// Stores the Device name of the Device Model enumeration
        /// </summary>
        private string _modelName;
        /// <summary>
        /// Backing field of <see cref="DeviceModel"/>
        /// </summary>
        private Device.DeviceModel _DeviceModel;

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once, before the first use of the type. Every instance shares the dictionary it
        /// builds. If the lookup throws, the type cannot be used and callers get
        /// TypeInitializationException.
        /// </summary>
        static DeviceTypeWorkFlowTarget()
        {
            Devices = PrivateLabel.PrivateLabel.LabelingInformation.GetSupportedDevicesList();
        }

        ///<summary>
        /// Creates a <see cref="DeviceTypeWorkFlowTarget"/> from a serialization stream
        ///</summary>
        ///<param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param>
        ///<param name="context">The destination <see cref="T:System.Runtime.Serialization.StreamingContext"/> for this serialization.</param>
        ///<exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Runtime.Serialization.SerializationInfo.FullTypeName"/> is null or 
        /// <see cref="P:System.Runtime.Serialization.SerializationInfo.AssemblyName"/> is null.</exception>
        ///<exception cref="T:System.Security.SecurityException">The caller does not have the required permission.</exception>
        protected DeviceTypeWorkFlowTarget(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Only the DeviceModel entry is read. If it is missing, the model keeps its default
            // value and _modelName stays null.
            var enumerator = info.GetEnumerator();

            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;

                if (item.Name == DeviceModelPropertyString)
                {
                    // The value goes through the setter so that _modelName is looked up. A stored
                    // model equal to the default value of _DeviceModel returns early and leaves
                    // _modelName null.
                    DeviceModel = (Device.DeviceModel)info.GetValue(item.Name, typeof(Device.DeviceModel));
                }
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// <see cref="Device.DeviceModel"/> to Device Name
        /// </summary>
        public static Dictionary<Device.DeviceModel, string> Devices { get; private set; }

        /// <summary>
        /// Gets the name of the work flow target
        /// </summary>
        public override string Name
        {
            // string.Format writes a null _modelName as an empty string, so an unset name still
            // produces text.
            get { return string.Format(Properties.WorkflowsRes.TypeTargetNameFormat, _modelName); }
        }

        /// <summary>
        /// Gets the name of the model as a string
        /// </summary>
        public string ModelString
        {
            get { return _modelName; }
        }

        /// <summary>
        /// Gets and sets the model enumeration
        /// </summary>
        public Device.DeviceModel DeviceModel
        {
            get { return _DeviceModel; }
            set
            {
                // An unchanged value returns here, so _modelName is not looked up again and no
                // notification is raised.
                if (value == _DeviceModel)
                {
                    return;
                }

                _DeviceModel = value;
                // Name is built from _modelName, so NamePropertyString is raised as well.
                _modelName = PrivateLabel.PrivateLabel.LabelingInformation.GetDefaultDeviceName(value);
                OnPropertyChanged(DeviceModelPropertyString);
                OnPropertyChanged(NamePropertyString);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Checks whether the given device passes the device criteria
        /// </summary>
        /// <param name="d">Device to check for criteria</param>
        /// <returns>True if the device passes criteria, false otherwise</returns>
        public override bool IncludeInRule(Device d)
        {
            // Only the model is checked, so every device of that model passes whatever its serial
            // or ID.
            return d.ModelInformation.Model == DeviceModel;
        }

        /// <summary>
        /// Gets a string describing the workflow target
        /// </summary>
        /// <returns>A string describing the workflow target</returns>
        public override string GetDescription()
        {
            return Name;
        }

        /// <summary>
        /// Deep clones the WorkflowTarget
        /// </summary>
        /// <returns>A deep clone of the WorkflowTarget</returns>   
        public override WorkFlowTarget Clone()
        {
            // The copy is built through the model constructor, so its name is looked up again.
            return new DeviceTypeWorkFlowTarget(DeviceModel);
        }

        /// <summary>
        /// Checks if this target can be considered a part of the given target(this target does not take precedent)
        /// </summary>
        /// <param name="target">Target to check for similarity with</param>
        /// <returns>True if this target can be considered a part of the given target, false otherwise</returns>
        public override bool IsSimilar(WorkFlowTarget target)
        {
            if (target is AllDevicesWorkFlowTarget)
            {
                return true;
            }

            // A type target with the same model covers exactly the same devices.
            if (target is DeviceTypeWorkFlowTarget && (target as DeviceTypeWorkFlowTarget).DeviceModel == DeviceModel)
            {
                return true;
            }

            // A device-and-serial target of the same model also counts as similar.
            if ((target is DeviceAndSerialWorkFlowTarget) && (target as DeviceAndSerialWorkFlowTarget).Model == DeviceModel)
            {
                return true;
            }

            // Serial-only targets, ID targets and null all give false.
            return false;
        }

        /// <summary>
        /// Populates a serialization object with DeviceTypeTarget's properties
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only the model is written. The key must match the name the deserialization
            // constructor checks for.
            info.AddValue(DeviceModelPropertyString, DeviceModel);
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
            return Equals(obj as DeviceTypeWorkFlowTarget);
        }

        /// <summary>
        /// Return if the classes are equal, but all of its members are not.
        /// </summary>
        /// <param name="other">Object to compare to</param>
        /// <returns>True if the objects are of the same type and are equal, false otherwise.</returns>
        public bool Equals(DeviceTypeWorkFlowTarget other)
        {
            if (other == null)
            {
                return false;
            }

            // Only the model is compared. _modelName is derived from it and plays no part.
            return DeviceModel == other.DeviceModel;
        }

        #endregion

        ///<summary>
        /// Creates a <see cref="DeviceTypeWorkFlowTarget"/> for a model
        ///</summary>
        public DeviceTypeWorkFlowTarget(Device.DeviceModel model)
        {
            // Goes through the setter so that _modelName is filled, except when model equals the
            // default value of _DeviceModel.
            DeviceModel = model;
        }
    }
}
