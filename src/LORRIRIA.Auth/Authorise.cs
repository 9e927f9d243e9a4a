using System;
using System.Linq;
using Drarivia;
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
        /// Days left in the trial, counted from the first time it was checked on this computer.
        /// </summary>
        public static int GetDaysRemaining(string vid, string pid)
        {
            string name = "Trial_" + vid + pid;
            var start = Read(name);
            if (start == null)
            {
                start = DateTime.Now.ToUTCBinary().ToString();
                Write(name, start);
            }
            return GetDaysRemaining(long.Parse(start).FromUTCBinary(), DateTime.Now);
        }

        /// <summary>
        /// The trial rule: <see cref="TrialDays"/> days from its start; a clock set back before the start ends it.
        /// </summary>
        internal static int GetDaysRemaining(DateTime start, DateTime now)
        {
            if (now < start)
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
