using System;

namespace LORRIRIA.Security
{
    public static partial class Secure
    {
        private static bool? trialExpired;
        private static DateTime trialCheckDay;

        /// <summary>
        /// Raised each time the trial state has been read (once a day).
        /// </summary>
        public static event EventHandler TrialCheckInitialized;

        /// <summary>
        /// Whether the secure edition's trial is over for the active private label.
        /// </summary>
        public static bool IsTrialExpired
        {
            get
            {
                if (!IsEnabled)
                    return false;
                if (trialExpired == null || trialCheckDay != DateTime.Today) // worked out again each day: a program left running locks when the trial ends
                {
                    string vid = PrivateLabel.PrivateLabel.LabelingInformation.VID;
                    string pid = PrivateLabel.PrivateLabel.LabelingInformation.PID;
                    trialExpired = Auth.Authorise.IsTrial(vid, pid) && Auth.Authorise.GetDaysRemaining(vid, pid) <= 0;
                    trialCheckDay = DateTime.Today;
                    TrialCheckInitialized?.Invoke(null, EventArgs.Empty);
                }
                return trialExpired.Value;
            }
        }
    }
}
