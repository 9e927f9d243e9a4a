using System.IO.Ports;
using LORRIRIA.Security;

namespace LORRIRIA
{
    #region Enumerations
    /// <summary>
    /// Denotes the transmit/receive direction of the serial command
    /// </summary>
    public enum SerialDirection
    {
        /// <summary>
        /// The command is transmitted out the PC serial port
        /// </summary>
        PCTransmit = 0,

        /// <summary>
        /// Thecommand is sent into the PC serial port
        /// </summary>
        PCReceive = 1
    } // end enum
      #endregion Enumerations

    #region Constants
    /// <summary>
    /// Serial constants
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// "N/A"
        /// </summary>
        public const string NotApplicable = "N/A";
        /// <summary>
        /// "-"
        /// </summary>
        public const string NoValue = "-";
    } // end static class
    #endregion Constants
} // end namespace
