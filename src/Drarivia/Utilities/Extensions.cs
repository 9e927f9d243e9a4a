/*
 * Extension methods that the rest of the program calls on WPF elements, devices, datasets, dates,
 * strings, enums and reports. Most of them are independent one-step helpers. Encrypt and Decrypt
 * share the static Key and Iv fields, so text is only recovered by Decrypt if both use the same
 * values. Refresh relies on the shared EmptyDelegate as a no-op work item. PurgeFromCache works
 * across the open reports, the realtime alarm datasets and the data caches, and it disposes the
 * report last.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using LORRIRIA.Email;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Server.DataServer;
using LORRIRIA.Workflows;
using LORRIRIA.Workflows.VMs;

namespace LORRIRIA
{
    /// <summary>
    /// Defines a class that contains extension methods.
    /// </summary>
    internal static partial class Extensions
    {
        #region Delegates

        /// <summary>
        /// Key and Iv are passed unchanged to both the DES encryptor and the DES decryptor, so
        /// changing either value makes earlier Encrypt output unreadable by Decrypt.
        /// </summary>
        private static readonly byte[] Key = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
        private static readonly byte[] Iv = new byte[] { 0x08, 0x07, 0x06, 0x05, 0x04, 0x03, 0x02, 0x01 };
        /// <summary>
        /// A shared no-op queued by Refresh; it exists only so the dispatcher has an item to run.
        /// </summary>
        private static Action EmptyDelegate = delegate { };

        #endregion

        /// <summary>
        ///     Forces the element to process pending render work.
        /// </summary>
        /// <param name="uiElement">The element.</param>
        internal static void Refresh(this UIElement uiElement)
        {
            // The synchronous Invoke at Render priority returns only after the dispatcher has
            // drained queued work of higher priority, and earlier Render items, so layout and
            // rendering are processed before the caller continues.
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }

        /// <summary>
        ///     Gets the seconds.
        /// </summary>
        /// <param name="interval">The interval.</param>
        /// <returns>The number of seconds in the specified interval.</returns>
        internal static double GetSeconds(this PulseInterval interval)
        {
            // Day gives 60 * 60 * 24 = 86400; any interval not listed yields 0, which callers must
            // not use as a divisor.
            switch (interval)
            {
                case PulseInterval.Second:
                    return 1;
                case PulseInterval.Minute:
                    return 60;
                case PulseInterval.Hour:
                    return 60 * 60;
                case PulseInterval.Day:
                    return 60 * 60 * 24;
                default:
                    return 0;
            }
        }

        /// <summary>
        ///     Determines if a dispatcher belongs to the calling thread
        /// </summary>
        /// <returns>true if the dispatcher belongs to the calling thread; false otherwise</returns>
        internal static bool CheckAccess(this Dispatcher dispatcher)
        {
            // Inside this method the instance method Dispatcher.CheckAccess takes precedence over
            // this extension, so the call does not recurse.
            return dispatcher.CheckAccess();
        }

        /// <summary>
        /// Walks up the visual tree starting at the child's parent. Only an exact type match stops
        /// the walk, so subclasses of T are skipped. Returns null when the root is reached without
        /// a match.
        /// </summary>
        internal static T GetParent<T>(this Visual child) where T : Visual
        {
            Visual result = child;
            while (result != null)
            {
                result = VisualTreeHelper.GetParent(result) as Visual;
                if (result != null && result.GetType() == typeof(T))
                {
                    break;
                }
            }

            return result as T;
        }

        /// <summary>
        /// Depth-first, pre-order search that tests the start object itself first and returns the
        /// first T found in child order; returns null for a null start or when no match exists.
        /// </summary>
        internal static T FindChild<T>(this DependencyObject dependencyObject) where T : DependencyObject
        {
            if (dependencyObject == null)
            {
                return default(T);
            }

            if (dependencyObject is T)
            {
                return dependencyObject as T;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
            {
                var childOfChild = VisualTreeHelper.GetChild(dependencyObject, i).FindChild<T>();
                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Searches top-level items in order and descends into each item's submenus before moving
        /// on, so the first match in depth-first order wins. Non-MenuItem entries such as
        /// separators are skipped, and the name comparison is ordinal and case-sensitive.
        /// </summary>
        internal static MenuItem GetItemByName(this ContextMenu contextMenu, string name)
        {
            MenuItem foundMenuItem = null;
            foreach (MenuItem currentmenuItem in contextMenu.Items.OfType<MenuItem>())
            {
                if (currentmenuItem.Name.Equals(name))
                {
                    foundMenuItem = currentmenuItem;
                    break;
                }

                if (currentmenuItem.Items.Count > 0)
                {
                    foundMenuItem = GetSubItemByName(currentmenuItem, name);
                    if (foundMenuItem != null)
                    {
                        break;
                    }
                }
            }

            return foundMenuItem;
        }

        /// <summary>
        /// The recursive step for GetItemByName; it follows the same order and rules, applied to a
        /// menu item's children.
        /// </summary>
        internal static MenuItem GetSubItemByName(this MenuItem contextMenu, string name)
        {
            MenuItem foundMenuItem = null;
            foreach (MenuItem currentmenuItem in contextMenu.Items.OfType<MenuItem>())
            {
                if (currentmenuItem.Name.Equals(name))
                {
                    foundMenuItem = currentmenuItem;
                    break;
                }

                if (currentmenuItem.Items.Count > 0)
                {
                    foundMenuItem = GetSubItemByName(currentmenuItem, name);
                    if (foundMenuItem != null)
                    {
                        break;
                    }
                }
            }

            return foundMenuItem;
        }

        /// <summary>
        /// For serial-hub devices, hides every channel without a thermocouple by changing the
        /// channels in place, then returns the same dataset instance so calls can be chained.
        /// </summary>
        internal static Dataset PrepareForDisplay(this Dataset ds)
        {
            if (ds.Device.Features.DeviceType == VelleNix.Device.SpecialDeviceType.SerialHub)
            {
                foreach (Channel channel in ds.Device.Channels.Where(x => !x.HasThermocouple))
                {
                    channel.Visible = false;
                }   
            }

            return ds;
        }

        internal static string GetInnerMessage(this Exception ex)
        {
            // Returns the message of the innermost exception in the InnerException chain rather
            // than the wrapper's message.
            return ex.GetBaseException().Message;
        }

        internal static string Encrypt(this string value)
        {
            // Converts the string to ASCII bytes, encrypts them with DES using the shared Key and
            // Iv, and returns Base64 text; characters outside ASCII do not survive the round trip.
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            ICryptoTransform ct = cryptoProvider.CreateEncryptor(Key, Iv);
            byte[] inputBuffer = Encoding.ASCII.GetBytes(value);
            return Convert.ToBase64String(ct.TransformFinalBlock(inputBuffer, 0, inputBuffer.Length));
        }

        internal static string Decrypt(this string value)
        {
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            ICryptoTransform ct = cryptoProvider.CreateDecryptor(Key, Iv);
            // The input must be Base64 produced by Encrypt with the same Key and Iv; malformed
            // Base64 or padding makes these calls throw.
            byte[] inputBuffer = Convert.FromBase64String(value);
            byte[] outputBuffer = ct.TransformFinalBlock(inputBuffer, 0, inputBuffer.Length);
            return Encoding.ASCII.GetString(outputBuffer);
        }

        /// <summary>
        /// Gets a control template child
        /// </summary>
        /// <typeparam name="T">The control template child type</typeparam>
        /// <param name="control">The control</param>
        /// <param name="partName">The part name</param>
        /// <returns>The template child, otherwise null if not found</returns>
        internal static T GetTemplateChild<T>(this Control control, string partName) where T : DependencyObject
        {
            // Returns null both when the control has no template yet and when the named part is
            // missing or is not a T.
            ControlTemplate controlTemplate = control.Template;
            if (controlTemplate == null)
            {
                return default(T);
            }

            return controlTemplate.FindName(partName, control) as T;
        }

        /// <summary>
        /// The min check runs first, so Clamp(5, 0, 3) returns 3 and Clamp(-2, 0, 3) returns 0; if
        /// min exceeds max, low values get min.
        /// </summary>
        internal static T Clamp<T>(this T val, T min, T max) where T : IComparable<T>
        {
            if (val.CompareTo(min) < 0) return min;
            if (val.CompareTo(max) > 0) return max;
            return val;
        }

        internal static bool IsValidArrayIndex(this int value, int pArrayLength)
        {
            // True only for 0 through length minus 1; for example, 3 with length 3 is false.
            return ((value > -1) && (value < pArrayLength));
        }

        /// <summary>
        /// Sets an enumeration flag for an enumeration. Can also clear the flag.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The current enumeration.</param>
        /// <param name="flag">The flag to change.</param>
        /// <param name="setFlag">If true, flag should be set. If false, flag should be cleared.</param>
        /// <returns></returns>
        internal static T SetFlag<T>(this Enum value, T flag, bool setFlag)
        {
            // Both enum values are converted to the enum's underlying integer type and combined
            // with dynamic bitwise operators. For example, value 5 with flag 4 and setFlag false
            // gives 5 & ~4 = 1, while flag 2 with setFlag true gives 5 | 2 = 7.
            Type underlyingType = Enum.GetUnderlyingType(value.GetType());
            dynamic firstValue = Convert.ChangeType(value, underlyingType);
            dynamic secondValue = Convert.ChangeType(flag, underlyingType);

            if (setFlag)
            {
                firstValue |= secondValue;
            }
            else
            {
                firstValue &= ~secondValue;
            }

            return (T)firstValue;
        }

        internal static string GetDayOfWeekDescription(this DayOfWeek day)
        {
            // Values outside the enum, such as (DayOfWeek)9, fall back to their number as text;
            // defined days get their name in the localization engine's current culture.
            if (!Enum.IsDefined(typeof(DayOfWeek), day))
            {
                return day.ToString();
            }

            return WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture.DateTimeFormat.GetDayName(day);
        }

        internal static string ToDisplayString(this Device device)
        {
            // For example, serial 1234 and ID 7 give "PID 1234 (7)".
            return string.Format("PID {0} ({1})", device.SerialNumber, device.ID);
        }

        internal static void UpdateFooterTextFromPermission(this RibbonCommand target, bool hasPermission)
        {
            // Null clears the footer, so a command that regains permission loses the no-permission
            // notice.
            string footerText = null;

            if (!hasPermission)
            {
                footerText = Properties.SecurityRes.NoPermission;
            }

            target.ScreenTipFooter = footerText;
        }

        /// <summary>
        /// Determines whether the specified email is a valid email address.
        /// </summary>
        /// <param name="email">The email.</param>
        /// <returns><c>true</c> if the specified email is valid; otherwise, <c>false</c>.</returns>
        internal static bool IsValidEmail(this string email)
        {
            string localpart = @"[^\W_](([-\w]*[^\W_])|(([-\w]*[^\W_])?[-_.+][^\W_])){0,63}";
            string ip4 = @"\d{1,3}(\.\d{1,3}){3}";

            Regex validEmailRegex = new Regex(@"^" + localpart + @"@([-\w]+\.)+[a-zA-Z]{2,9}$|^" + localpart + @"@\[" + ip4 + @"\]$");
            return validEmailRegex.IsMatch(email);
        }

        internal static bool IsModal(this Window target)
        {
            // Reads the non-public Window field through reflection to find out whether the window
            // was opened with ShowDialog.
            FieldInfo fi = typeof(Window).GetField("_showingAsDialog", BindingFlags.NonPublic | BindingFlags.Instance);
            return (bool)fi.GetValue(target);
        }

        /// <summary>
        /// Subtracts the disparity, treats the result as UTC and converts it to local time. For
        /// example, 12:00 with a disparity of +2 hours becomes 10:00 UTC, shown in the machine's
        /// zone. When subtracting would overflow the DateTime range, a limit is returned instead.
        /// </summary>
        internal static DateTime ToActualLocalTime(this DateTime dateTime, TimeSpan disparity)
        {
            DateTime minDateTime = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Local);
            DateTime maxDateTime = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Local);
            if (disparity > TimeSpan.Zero)
            {
                // Values within the disparity of either end of the range return DateTime.MaxValue
                // or MinValue marked Local, without any zone conversion.
                if (dateTime >= (DateTime.MaxValue - disparity))
                {
                    return maxDateTime;
                }

                if (dateTime <= (DateTime.MinValue + disparity))
                {
                    return minDateTime;
                }
            }
            else if (disparity < TimeSpan.Zero)
            {
                if (dateTime <= (DateTime.MinValue - disparity))
                {
                    return minDateTime;
                }

                if (dateTime >= (DateTime.MaxValue + disparity))
                {
                    return maxDateTime;
                }
            }

            return DateTime.SpecifyKind(dateTime - disparity, DateTimeKind.Utc).ToLocalTime();
        }

        internal static DateTime TruncateMilliseconds(this DateTime dateTime)
        {
            // Removes the sub-second ticks and keeps the Kind; for example, 12:00:05.750 becomes
            // 12:00:05.000.
            return dateTime.AddTicks(-(dateTime.Ticks % TimeSpan.TicksPerSecond));
        }

        internal static void WaitUntilNotBusy(this Device device)
        {
            // Blocks the calling thread by polling every 500 ms, and never returns while the
            // device stays busy, so calling it on the UI thread freezes the interface.
            while (device.IsBusy)
            {
                Thread.Sleep(500);
            }
        }

        internal static bool IsMine(this Device device)
        {
            // Only MiWi devices carry ownership; every other device is treated as the caller's
            // own.
            if (device is MiWiDevice)
            {
                return (device as MiWiDevice).IsMine;    
            }

            return true;
        }

        /// <summary>
        /// Gets the index of the channel for a given device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="channel">The channel.</param>
        /// <returns>Internal thermistor channel index if it exists.</returns>
        internal static int GetAmbientChannelIndex(this Device device, int channel)
        {
            // On IntelliFlex the ambient channel is always the last channel and the argument is
            // ignored. Otherwise the one-based channel becomes zero-based, so channel 3 gives
            // index 2.
            if (device.ModelInformation.Model == ModelType.IntelliFlex)
            {
                return device.Channels.Count - 1;
            }

            return channel - 1;
        }

        /// <summary>
        /// Lets callers show a missing unit as empty text instead of checking for null.
        /// </summary>
        internal static string GetLabelOrDefault(this Unit unit)
        {
            if (unit == null)
            {
                return string.Empty;
            }

            return unit.Label;
        }

        /// <summary>
        /// Matches each description to a grid column by comparing the header text with the
        /// description's Heading, and drops descriptions without a match. It then sorts by display
        /// index, and the stable sort keeps ties in their original order; for example, headings A,
        /// B, C shown at indexes 2, 0, 1 come back as B, C, A.
        /// </summary>
        internal static List<PropertyDescription> OrderByColumnDisplayIndex(this List<PropertyDescription> target, IEnumerable<DataGridColumn> gridColumns)
        {
            List<Tuple<int, PropertyDescription>> temp = new List<Tuple<int, PropertyDescription>>();
            foreach (PropertyDescription printColumn in target)
            {
                var col = gridColumns.FirstOrDefault(a => a.Header.ToString().Equals(printColumn.Heading));
                if (col != null)
                {
                    temp.Add(new Tuple<int, PropertyDescription>(col.DisplayIndex, printColumn));    
                }
            }

            return temp.OrderBy(m => m.Item1).Select(r => r.Item2).ToList();
        }

        /// <summary>
        /// Removes the report from the caches, but purges a dataset, view or children collection
        /// only when no other open report uses it. Datasets also stay cached while realtime
        /// alarming uses them. The report is disposed after all purges.
        /// </summary>
        internal static void PurgeFromCache(this MTReport target)
        {
            DataCache.Report.Purge(target);
            var reports = MainWindow.OpenReports.Where(x => x != target).Select(x => x.Children);
            IEnumerable<DataViewChildrenCollection> orderedReportChildren = reports.Distinct();
            var children = orderedReportChildren.SelectMany(x => x).Distinct();
            var datasets = orderedReportChildren.SelectMany(x => x.Datasets)
                .Concat(RealtimeAlarming.RealtimeDatasets.Select(ex => ex.Dataset)).Distinct();

            foreach (Dataset dataset in target.Children.Datasets.Where(x => !datasets.Contains(x)))
            {
                DataCache.Dataset.Purge(dataset);
            }

            foreach (ViewStateBase dv in target.Children.Where(x => !children.Contains(x)))
            {
                DataCache.DataView.Purge(dv);
            }

            if (!orderedReportChildren.Contains(target.Children))
            {
                DataCache.ChildrenCollection.Purge(target.Children);
            }

            target.Dispose();
        }

        /// <summary>
        /// Determines whether two engineering units are similar. The names must be the same, and the gains and offsets 
        /// must be the same (with an optional tolerance). 
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="other">The other.</param>
        /// <param name="useFloatPrecision">if set to <c>true</c> [use float precision].</param>
        /// <returns>
        ///   <c>true</c> if the specified target is similar; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsSimilar(this EngineeringUnit target, EngineeringUnit other, bool useFloatPrecision = false)
        {
            if (target == null || other == null)
            {
                return false;
            }

            // Labels compare case-insensitively. With float precision, gains and offsets that
            // differ only beyond float resolution, such as 1.0000000001 and 1.0, count as equal.
            var namesEqual = string.Equals(target.Label, other.Label, StringComparison.InvariantCultureIgnoreCase);
            var math = useFloatPrecision
                ? (float) target.Gain == (float) other.Gain && (float) target.Offset == (float) other.Offset
                : target.Gain == other.Gain && target.Offset == other.Offset;

            return namesEqual && math;
        }
        
        internal static WorkflowSettings ToSettings(this WorkflowSettingsVM target)
        {
            // The recipients are copied into a new array, so later edits to the view model's list
            // do not reach the returned settings.
            WorkflowSettings settings = new WorkflowSettings();
            settings.IsActionRetryEnabled = target.IsActionRetryEnabled;
            settings.ActionRetryCount = target.ActionRetryCount;
            settings.IsFailureEmailEnabled = target.IsFailureEmailEnabled;
            settings.EmailRecipients = target.EmailRecipients.ToArray();
            return settings;
        }

        /// <summary>
        /// Imports a dataset into a repository folder.
        /// </summary>
        internal static long ImportDataset(this Dataset dataset, Database.DSDirectory directory)
        {
            // Passes the dataset and target folder to MTDB and returns its result unchanged.
            return MTDB.ImportDataset(dataset, directory);
        }

        /// <summary>
        /// A file name from a name and the time, e.g. "Daily 2024-05-01 13-45-00".
        /// </summary>
        internal static string ToFileFormatStyle(this DateTime time, string name)
        {
            // Invariant culture keeps the digits and separators fixed, and dashes replace colons
            // in the time because colons are not allowed in Windows file names; the name is
            // sanitized before use.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1:yyyy-MM-dd HH-mm-ss}", Helper_Classes.UIResponseHelpers.SanitizeStringForFileName(name), time);
        }
    }
}
