using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace LORRIRIA
{
    /// <summary>
    /// General helpers shared by the windows and view models.
    /// </summary>
    public static partial class Helpers
    {
        /// <summary>
        /// The domain of the maker's own network, whose shares hold internal files.
        /// </summary>
        private const string InternalDomain = "vellenix.local";

        /// <summary>
        /// Whether the advanced (engineering) commands are unlocked: the program was started with "advanced".
        /// </summary>
        public static bool IsAdvancedModeEnabled
        {
            get { return HasArgument("advanced"); }
        }

        /// <summary>
        /// Whether the technical support commands are unlocked: advanced mode, or started with "techsupport".
        /// </summary>
        public static bool IsTechSupportModeEnabled
        {
            get { return IsAdvancedModeEnabled || HasArgument("techsupport"); }
        }

        public static bool IsVista
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6; }
        }

        /// <summary>
        /// Whether this computer is on the maker's own network.
        /// </summary>
        public static bool IsNetworkInternal
        {
            get
            {
                try
                {
                    return string.Equals(IPGlobalProperties.GetIPGlobalProperties().DomainName, InternalDomain, StringComparison.OrdinalIgnoreCase);
                }
                catch (NetworkInformationException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The program's name and version, for error reports.
        /// </summary>
        public static string BuildString
        {
            get
            {
                var name = typeof(Helpers).Assembly.GetName();
                return name.Name + " " + name.Version;
            }
        }

        internal static bool HasArgument(string name)
        {
            return Environment.GetCommandLineArgs().Any(a => string.Equals(a.TrimStart('-', '/'), name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The network path of a folder on the maker's internal share.
        /// </summary>
        public static string GetUNCPath(string path)
        {
            return Path.Combine(@"\\" + InternalDomain + @"\Shared", path);
        }

        /// <summary>
        /// Takes the value of the text box typed in last: Enter presses a dialog's OK without leaving it.
        /// </summary>
        public static void UpdateFocusedTextBox()
        {
            (Keyboard.FocusedElement as System.Windows.Controls.TextBox)?.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty)?.UpdateSource();
        }

        public static string GetShortDateFormat()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }

        public static string GetShortTimeFormat()
        {
            return Properties.Settings.Default.Time24Hour ? "HH:mm" : CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
        }

        public static string GetTimeFormat()
        {
            return Properties.Settings.Default.Time24Hour ? "HH:mm:ss" : CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
        }

        /// <summary>
        /// The custom format of a date and time with seconds in the current culture.
        /// </summary>
        public static string GetDateTimeFormat()
        {
            return GetShortDateFormat() + " " + GetTimeFormat();
        }

        /// <summary>
        /// Reads a value under HKEY_LOCAL_MACHINE; false when the key or value is missing or of another type.
        /// </summary>
        public static bool TryGetHKLMValue<T>(string keyPath, string valueName, out T value)
        {
            value = default(T);
            try
            {
                using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Default).OpenSubKey(keyPath))
                {
                    if (key?.GetValue(valueName) is T read)
                    {
                        value = read;
                        return true;
                    }
                }
            }
            catch (Exception ex) when (ex is System.Security.SecurityException || ex is UnauthorizedAccessException || ex is IOException)
            {
            }
            return false;
        }

        /// <summary>
        /// The major version of the installed Excel (e.g. 16), or 0 when Excel is not installed.
        /// </summary>
        public static int GetExcelVersion()
        {
            using (var key = Registry.ClassesRoot.OpenSubKey(@"Excel.Application\CurVer"))
            {
                var progId = key?.GetValue(null) as string;
                int version;
                return progId != null && int.TryParse(progId.Substring(progId.LastIndexOf('.') + 1), out version) ? version : 0;
            }
        }

        public static void OpenBrowser(string url)
        {
            if (!string.IsNullOrEmpty(url))
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        /// <summary>
        /// Lets every user of this computer read and write the file.
        /// </summary>
        public static void ResetFilePermissions(string path)
        {
            if (!File.Exists(path))
                return;
            var security = File.GetAccessControl(path);
            security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, AccessControlType.Allow));
            File.SetAccessControl(path, security);
        }

        /// <summary>
        /// Creates an empty folder under the user's temporary folder and returns its path.
        /// </summary>
        public static string CreateTempDirectory()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        /// <summary>
        /// Runs a long action on the user interface thread under the wait cursor.
        /// </summary>
        public static void DisplayLoadingScreen(Action action)
        {
            var previous = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                action();
            }
            finally
            {
                Mouse.OverrideCursor = previous;
            }
        }

        public static void DisplayMoreInfoDialog(Window owner, string message, string details)
        {
            MessageBox.Show(owner, message + Environment.NewLine + Environment.NewLine + details, owner?.Title ?? string.Empty);
        }

        /// <summary>
        /// Loads the frame of an icon whose size is nearest to the given size.
        /// </summary>
        public static ImageSource GetAutoSizeIcon(Uri uri, int size)
        {
            if (!uri.IsAbsoluteUri)
                uri = new Uri(new Uri("pack://application:,,,/"), uri);
            var decoder = BitmapDecoder.Create(uri, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            return decoder.Frames.OrderBy(f => Math.Abs(f.PixelWidth - size)).First();
        }

        /// <summary>
        /// The visual parent of an element, or its logical parent when it has none.
        /// </summary>
        public static DependencyObject GetParentObject(DependencyObject child)
        {
            if (child == null)
                return null;
            if (child is Visual || child is System.Windows.Media.Media3D.Visual3D)
            {
                var parent = VisualTreeHelper.GetParent(child);
                if (parent != null)
                    return parent;
            }
            return LogicalTreeHelper.GetParent(child);
        }

        /// <summary>
        /// The nearest ancestor of the given type, or null.
        /// </summary>
        public static T FindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            for (var parent = GetParentObject(child); parent != null; parent = GetParentObject(parent))
            {
                if (parent is T found)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The logger that shows itself as a drive, whose files the batch export repackages.
        /// </summary>
        public static class MappedDevice
        {
            /// <summary>
            /// Whether the drive holds plain CSV files rather than command files.
            /// </summary>
            public static bool DiskFormat
            {
                get { return HoldsFlatFiles(MappedPath, ".csv"); }
            }

            /// <summary>
            /// The root of the ready drive whose root holds the logger's flat files, or null.
            /// </summary>
            public static string MappedPath
            {
                get
                {
                    return DriveInfo.GetDrives().Where(d => d.IsReady).Select(d => d.RootDirectory.FullName)
                                    .FirstOrDefault(root => HoldsFlatFiles(root, ".CMD") || HoldsFlatFiles(root, ".csv"));
                }
            }

            private static bool HoldsFlatFiles(string root, string extension)
            {
                return root != null && new[] { "FSTAT", "HISTORY" }.Any(name => File.Exists(Path.Combine(root, name + extension)));
            }
        }
    }
}
