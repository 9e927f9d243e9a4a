using MTCommon;
using DeviceModel = VelleNix.Device.DeviceModel;
using LORRIRIA.Properties;
using System;

namespace LORRIRIA.Alarming
{
    /// <summary>  
    /// Class to hold basic details and attributes of a device.  
    /// </summary>  
    public class ConditionDevice : MTCommon.NotifyPropertyChangedBase
    {
        #region Fields 

        /// <summary>
        /// device.
        /// </summary>
        private VelleNix.Device device;

        /// <summary>
        /// serial number.
        /// </summary>
        private string serialNum = string.Empty;

        /// <summary>
        /// id.
        /// </summary>
        private string id = string.Empty;

        #endregion

        #region Constructors 

        /// <summary>
        /// Initilizes a new instance of the ConditionDevice class.
        /// </summary>
        /// <param name="dev">device</param>
        internal ConditionDevice(VelleNix.Device dev)
        {
            // dev must not be null. Serial and ID are taken from it, and the same Device instance
            // is kept.
            this.device = dev;
            this.serialNum = dev.SerialNumber;
            this.id = dev.ID;
        }

        /// <summary>
        /// Initilizes a new instance of the ConditionDevice class.
        /// </summary>
        /// <param name="model">device model</param>
        /// <param name="serial">serial number</param>
        internal ConditionDevice(DeviceModel model, string serial) : this(model)
        {
            // this(model) has already built a virtual device. A non-blank serial is written onto
            // it so Device.SerialNumber matches Serial; a blank serial means any device of the
            // model. ID stays empty.
            this.serialNum = serial;

            if (!string.IsNullOrWhiteSpace(this.serialNum))
            {
                this.device.SerialNumber = this.serialNum;
            }
        }

        /// <summary>
        /// Initilizes a new instance of the ConditionDevice class.
        /// </summary>
        /// <param name="model">device model</param>
        internal ConditionDevice(DeviceModel model)
        {
            this.ChangeDevice(model);
        }

        #endregion

        #region Properties 

        /// <summary>
        /// Gets the device
        /// </summary>
        public VelleNix.Device Device
        {
            get { return this.device; }
        }

        /// <summary>
        /// Gets the serial number
        /// </summary>
        public string Serial
        {
            get { return this.serialNum; }
        }

        /// <summary>
        /// Gets the ID
        /// </summary>
        public string ID
        {
            get { return this.id; }
        }

        /// <summary>
        /// Gets the simple version of the display name
        /// </summary>
        public string SimpleName
        {
            // The short form is used only when both serial and ID are present.
            get { return !string.IsNullOrWhiteSpace(this.serialNum) && !string.IsNullOrWhiteSpace(this.id) ? string.Format("{0} ({1})", this.serialNum, this.id) : this.ToString(); }
        }
        #endregion

        #region Methods 

        /// <summary>
        /// Changes the device
        /// </summary>
        /// <param name="model">device model</param>
        internal void ChangeDevice(DeviceModel model)
        {
            // Always a new virtual device; serial and ID are not changed here.
            this.device = VelleNix.Device.CreateVirtualDevice(model);
            this.OnPropertyChanged("Device");
        }

        /// <summary>
        /// Determines whether the specefied object is equal to the current object.
        /// </summary>
        /// <param name="obj">object</param>
        /// <returns>true or false</returns>
        public override bool Equals(object obj)
        {
            // Two ConditionDevices match on model and exact serial; ID is not compared.
            if (obj is ConditionDevice)
            {
                ConditionDevice temp = obj as ConditionDevice;

                if (temp.device.ModelInformation.Model == this.device.ModelInformation.Model)
                {
                    return temp.Serial.Equals(this.Serial);
                }
            }
            else if (obj is VelleNix.Device)
            {
                VelleNix.Device temp = obj as VelleNix.Device;

                if (temp.ModelInformation.Model == this.device.ModelInformation.Model)
                {
                    // A blank serial matches any device of the same model.
                    return string.IsNullOrWhiteSpace(this.Serial) ?
                        true : temp.SerialNumber.Equals(this.Serial);
                }
            }

            return false;
        }

        /// <summary>
        /// Hash code for this object
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gets the string version of this object
        /// </summary>
        /// <returns>ToString</returns>
        public override string ToString()
        {
            // Formats by what is present: serial (name) [ID: id], name (id), serial (name), or the
            // any-device resource format with the name.
            if (this.device != null)
            {
                bool hasSerial = !string.IsNullOrWhiteSpace(this.serialNum);
                bool hasID = !string.IsNullOrWhiteSpace(this.id);
                if (hasSerial && hasID)
                {
                    return string.Format("{0} ({1}) [ID: {2}]", this.serialNum, this.device.Name, this.id);
                }
                else if (hasID)
                {
                    return string.Format("{0} ({1})", this.device.Name, this.id);
                }
                else if (hasSerial)
                {
                    return string.Format("{0} ({1})", this.serialNum, this.device.Name);
                }
                else
                {
                    return string.Format(AlarmRuleRes.AnyDeviceAlarmConditionFormat, this.device.Name);
                }
            }
            else
            {
                return Resources.UnknownDevice;
            }
        }

        #endregion
    }
}
