using System;
using System.Linq;
using Drarivia;
using Microsoft.Win32;
using LORRIRIA.Security;
using MTCommon.Extensions;

namespace LORRIRIA.Auth
{
    /// <summary>
    /// The licence and the 30-day trial of the secure edition, per private label.
    /// </summary>
    internal static class Authorise
    {
        internal const int TrialDays = 30;

        /// <summary>
        /// Whether no licence key verifies for the product: the software then runs as a trial.
        /// </summary>
        public static bool IsTrial(string vid, string pid)
        {
            var key = Read("Licence_" + vid + pid);
            return key == null || !new HashVerifier().VerifyHash(System.Text.Encoding.UTF8.GetBytes(vid + pid), Convert.FromBase64String(key));
        }

        /// <summary>
        /// Days left in the trial, counted from the first time it was checked on this computer. The start is kept in the
        /// repository and, as the repository moves with the preferences folder, also in the user's registry with the
        /// time of the last check; the earlier start counts.
        /// </summary>
        public static int GetDaysRemaining(string vid, string pid)
        {
            string name = "Trial_" + vid + pid;
            DateTime now = DateTime.Now;
            var start = Read(name);
            if (start == null)
            {
                start = now.ToUTCBinary().ToString();
                Write(name, start);
            }
            DateTime first = long.Parse(start).FromUTCBinary(), lastCheck = now, kept;
            try
            {
                using (var computer = Registry.CurrentUser.OpenSubKey(TrialKey))
                {
                    if (computer != null)
                    {
                        if (TryDate(computer.GetValue(name), out kept) && kept < first)
                            first = kept;
                        if (TryDate(computer.GetValue(name + "_Checked"), out kept))
                            lastCheck = kept;
                    }
                }
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is System.Security.SecurityException)
            {
                // an unreadable record counts as none: the repository's start
            }
            try
            {
                using (var computer = Registry.CurrentUser.CreateSubKey(TrialKey))
                {
                    computer?.SetValue(name, first.ToUTCBinary().ToString());
                    if (now.ToUniversalTime() >= lastCheck.ToUniversalTime())
                        computer?.SetValue(name + "_Checked", now.ToUTCBinary().ToString());
                }
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is System.Security.SecurityException || ex is System.IO.IOException)
            {
                // what was read still counts
            }
            return GetDaysRemaining(first, lastCheck, now);
        }

        private const string TrialKey = @"Software\LORRIRIA\Trial";

        private static bool TryDate(object value, out DateTime date)
        {
            long binary;
            date = DateTime.MinValue;
            if (!long.TryParse(value as string, out binary))
                return false;
            try
            {
                date = binary.FromUTCBinary();
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// The trial rule: <see cref="TrialDays"/> days from its start; a clock set back before the start, or more than
        /// an hour before the last check, ends it.
        /// </summary>
        internal static int GetDaysRemaining(DateTime start, DateTime lastCheck, DateTime now)
        {
            if (now.ToUniversalTime() < start.ToUniversalTime() || now.ToUniversalTime() < lastCheck.ToUniversalTime().AddHours(-1))
                return 0;
            return Math.Max(0, TrialDays - (int)(now.Date - start.Date).TotalDays);
        }

        private static string Read(string name)
        {
            using (var store = new SecureEntities(MTDB.GetModelConnection("Security.Secure")))
            {
                var property = store.Properties.FirstOrDefault(a => a.PropertyName == name);
                return property == null ? null : property.PropertyValue;
            }
        }

        private static void Write(string name, string value)
        {
            using (var store = new SecureEntities(MTDB.GetModelConnection("Security.Secure")))
            {
                store.AddToProperties(new Property { PropertyName = name, PropertyValue = value });
                store.SaveChanges();
            }
        }
    }
}
