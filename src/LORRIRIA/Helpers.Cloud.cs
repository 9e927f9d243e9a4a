namespace LORRIRIA
{
    public static partial class Helpers
    {
        /// <summary>
        /// Whether the cloud may ask the user to map temperature channels; off while loggers are added in bulk.
        /// </summary>
        public static bool IsMapTemperaturePromptEnabled { get; private set; } = true;

        /// <summary>
        /// Turns the temperature-mapping prompt off, or back on once a bulk addition of loggers has ended.
        /// </summary>
        public static void EnableMapTemperaturePrompt(bool enable, bool additionEnded)
        {
            IsMapTemperaturePromptEnabled = enable || additionEnded;
        }
    }
}
