// Stand-in for the maker's VelleNix device SDK: the versions of the USB bridge drivers and libraries the SDK talks through.
using System;
using System.Diagnostics;
using System.IO;

namespace VelleNix.Communications
{
    /// <summary>The USB-to-serial bridge.</summary>
    public static class CP2102_USB
    {
        public static string DriverVersionString
        {
            get { return UsbBridge.VersionOf(Path.Combine(Environment.SystemDirectory, "drivers", "silabser.sys")); }
        }

        public static string DLLVersionString
        {
            get { return UsbBridge.VersionOf(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CP210xManufacturing.dll")); }
        }
    }

    /// <summary>The USB HID-to-serial bridge.</summary>
    public static class CP2110
    {
        public static string DriverVersionString
        {
            get { return UsbBridge.VersionOf(Path.Combine(Environment.SystemDirectory, "drivers", "hidusb.sys")); }
        }

        public static string DLLVersionString
        {
            get { return UsbBridge.VersionOf(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SLABHIDtoUART.dll")); }
        }
    }

    internal static class UsbBridge
    {
        /// <summary>The file's version, or an empty string when it is not installed.</summary>
        public static string VersionOf(string path)
        {
            return File.Exists(path) ? FileVersionInfo.GetVersionInfo(path).FileVersion ?? string.Empty : string.Empty;
        }
    }
}

namespace VelleNix
{
    /// <summary>A type by which callers find the SDK's assembly.</summary>
    public class AssemblyReferenceDummy
    {
    }
}
