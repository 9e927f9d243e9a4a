using MTCommon;

namespace LORRIRIA
{
    #region ENUM
    /// <summary>
    /// Represents if each email should be sent or not
    /// </summary>
    public enum EmailConfigType
    {
        /// <summary>
        /// Represents config type as SMTP
        /// </summary>
        [LocalizableDescription("SMTP", typeof(LORRIRIA.Properties.Resources))]
        SMTP = 0,

        /// <summary>
        /// Represents config type as Exchange Server
        /// </summary>
        [LocalizableDescription("Exchange", typeof(LORRIRIA.Properties.Resources))]
        Exchange = 1,
    }
    #endregion ENUM
}

namespace LORRIRIA.Email
{
    #region Email Re-send

    /// <summary>
    /// Represents the interval types to notify recipient after initial notification
    /// </summary>
    public enum EmailTestIntervalType
    {
        /// <summary>
        /// Represents minutes
        /// </summary>
        [LocalizableDescription("MinutesLowercase", typeof(LORRIRIA.Properties.Resources))]
        Minutes = 0,

        /// <summary>
        /// Represents hours
        /// </summary>
        [LocalizableDescription("HoursLowercase", typeof(LORRIRIA.Properties.Resources))]
        Hours = 1,

        /// <summary>
        /// Represents days
        /// </summary>
        [LocalizableDescription("DaysLowercase", typeof(LORRIRIA.Properties.Resources))]
        Days = 2
    }
    #endregion Email Re-send
}
