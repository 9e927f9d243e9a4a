using System;
using System.Linq;
using System.Threading;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;

namespace LORRIRIA.Email
{
    /// <summary>
    /// Polls every 100 ms on a thread-pool thread and sends a test email each time the test
    /// interval has elapsed.
    /// </summary>
    public static class EmailSettingsTestTimer
    {
        /// <summary>
        /// The interval in milliseconds at which the timer checks
        /// whether the next test email is due.
        /// </summary>
        private const int TimerIntervalMilliseconds = 100;

        /// <summary>
        /// The timer that triggers the test email checks.
        /// </summary>
        private static readonly Timer _testTimer;

        /// <summary>
        /// The time at which the next test email is due.
        /// </summary>
        private static DateTime _nextTestTimeUtc;

        static EmailSettingsTestTimer()
        {
            // Create the email test information.
            EmailTestTimes = Preferences.EmailTestTimes;

            // Initialize the timer
            _testTimer = new Timer(OnTimerElapsed);
        }

        public static EmailTestInformation EmailTestTimes { get; }

        /// <summary>
        /// Enables the timer and schedules the next test email
        /// one test interval from now.
        /// </summary>
        public static void Start()
        {
            // Determine the next email testing time.
            _nextTestTimeUtc = DateTime.UtcNow.Add(Preferences.EmailTestSettings.TestInterval);

            // Start the timer.
            _testTimer.Change(TimerIntervalMilliseconds, -1);
        }

        /// <summary>
        /// Disables the timer.
        /// </summary>
        public static void Stop()
        {
            _testTimer.Change(-1, -1);
        }

        private static void OnTimerElapsed(object state)
        {
            // Store the current time as when we last attempted to send an email.
            var now = DateTime.UtcNow;

            if (now >= _nextTestTimeUtc)
            {
                // Determine the new time to attempt again to send an email.
                _nextTestTimeUtc = now.Add(Preferences.EmailTestSettings.TestInterval);

                // Make a copy of the latest email test times that we then make
                // updates to, and at the end save them to the registry.
                var testTimes = Preferences.EmailTestTimes;

                // The previous error is cleared first so that a successful send leaves no stale
                // exception on record.
                testTimes.LastTestAttemptUtc = now;
                testTimes.ExceptionMessage = null;
                testTimes.ExceptionStackTrace = null;

                try
                {
                    // Attempt to send the test email; if successful,
                    // update the last successful test time in the update
                    // to save to the registry.  If not, store the error.
                    EmailHelper.Send(
                        Preferences.EmailTestSettings.Recipients.Select(e => e.Email).ToList(),
                        OptionsRes.TestEmail,
                        OptionsRes.SuccessfulEmailSettingsSetupEmailMessage,
                        false);

                    testTimes.LastSuccessfulTestUtc = now;
                }
                catch (Exception ese)
                {
                    testTimes.ExceptionMessage = ese.GetInnerMessage();
                    testTimes.ExceptionStackTrace = ese.GetBaseException().StackTrace;
                }
                finally
                {
                    // Saved in finally so the attempt time and its outcome are stored whether the
                    // send succeeds or throws.
                    Preferences.EmailTestTimes = testTimes;
                }
            }

            // Re-arms only while auto-test stays enabled. Once it is disabled, polling stops until
            // Start is called again.
            if(Preferences.EmailTestSettings.IsAutoTestEnabled)
                _testTimer.Change(TimerIntervalMilliseconds, -1);
            return;
        }
    }
}
