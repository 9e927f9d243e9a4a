using System.Collections.Generic;
using System.IO;
using VelleNix;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA
{
    /// <summary>
    /// Device template library class
    /// </summary>
    public static class DeviceTemplate
    {
        /// <summary>
        /// Templates are kept in one subfolder per device name under the preferences folder.
        /// </summary>
        private static string templatePath = Preferences.PrefDir + @"\Templates\";

        /// <summary>
        /// Gets templates for specified device model
        /// </summary>
        /// <param name="device">Device</param>
        /// <returns></returns>
        public static DevTemplate[] GetTemplates(Device device)
        {
            List<DevTemplate> temps = new List<DevTemplate>();
            // A device with no template folder yet gets an empty array.
            if (Directory.Exists(templatePath + device.Name))
            {
                DirectoryInfo dir = new DirectoryInfo(templatePath + device.Name);
                foreach (FileInfo file in dir.GetFiles())
                {
                    // Every file in the folder is read as a template, whatever its extension. A
                    // file holding anything other than a DevTemplate makes this cast throw.
                    temps.Add((DevTemplate)SerializerHelper.DeserializePreferencesFile(file.FullName, false));
                }
            }
            return temps.ToArray();
        }

        /// <summary>
        /// Save template based on devie and file name
        /// </summary>
        /// <param name="device"></param>
        /// <param name="fileName"></param>
        public static void SaveTemplate(Device device, string fileName)
        {
            // The folder is created on first save. Saving again under the same name writes to the
            // same ".tmp" path.
            var dir = templatePath + device.Name;
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            SerializerHelper.SerializePreferencesFile(dir + @"\" + fileName + ".tmp",
              new DevTemplate() { Name = fileName, Device = device }, false);
        }
    }
}
