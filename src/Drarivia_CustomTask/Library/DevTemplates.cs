/*
 * Saves a named device template by writing the device's model information and configuration as two
 * byte arrays next to the name. On load, it rebuilds the device from those arrays. The private
 * constructor and GetObjectData must use the same three keys.
 */
using System;
using System.Runtime.Serialization;
using VelleNix;

namespace LORRIRIA
{
    /// <summary>
    /// Device Template
    /// </summary>
    [Serializable]
    public partial class DevTemplate : ISerializable
    {
        /// <summary>
        /// The serializer calls this constructor when it reads a template; it runs the
        /// parameterless constructor first and then sets the fields.
        /// </summary>
        private DevTemplate(SerializationInfo info, StreamingContext context)
            : this()
        {
            Name = info.GetString("Name");
            var modelInfo = (byte[]) info.GetValue("Device", typeof (byte[]));
            var config = (byte[]) info.GetValue("Template", typeof (byte[]));
            // The restored Device is built by Device.CreateVirtualDevice from the saved model and
            // configuration bytes.
            Device = Device.CreateVirtualDevice(modelInfo, config);
        }
        /// <summary>
        /// Name of template
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Device
        /// </summary>
        public Device Device { get; set; }

        /// <summary>
        /// Overide to string to return name
        /// </summary>
        public override string ToString()
        {
            return Name;
        }


        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");
            info.AddValue("Name", Name);
            // The "Device" key holds ModelInfo and the "Template" key holds Configuration; the
            // constructor reads them back in this same pairing.
            info.AddValue("Device", Device.ModelInfo);
            info.AddValue("Template", Device.Configuration);
        }
    }
}
