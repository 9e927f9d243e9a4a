using System.Windows.Controls;
using System.Xml.Serialization;
using MTCommon;

namespace LORRIRIA
{
    #region User Preferences
    /// <summary>
    /// The user interface distance units
    /// </summary>
    public enum DisplayDistanceUnit
    {
        /// <summary>
        /// Sets the display units to centimeters
        /// </summary>
        [LocalizableDescription("Centimeters", typeof(LORRIRIA.Properties.Resources))]
        Centimeters = 0,

        /// <summary>
        /// Sets the display units to millimeters
        /// </summary>
        [LocalizableDescription("Millimeters", typeof(LORRIRIA.Properties.Resources))]
        Millimeters = 1,

        /// <summary>
        /// Sets the display units to inches
        /// </summary>
        [LocalizableDescription("Inches", typeof(LORRIRIA.Properties.Resources))]
        Inches = 2
    } // end enum

    /// <summary>
    /// No values are given explicitly, so System is 0 and Force24Hour is 1 by position. Reordering
    /// the members changes the stored values.
    /// </summary>
    public enum TimeFormat
    {
        /// <summary>
        /// Sets the time format to the system default
        /// </summary>
        System,

        /// <summary>
        /// Sets the time format to 24 hours
        /// </summary>
        Force24Hour
    }

    #endregion End User Preferences
}
