using System.Windows;
using VelleNix;
using LORRIRIA.Security;
using LORRIRIA.Properties;
using LORRIRIA.Reports;

namespace LORRIRIA.Exporters
{
    /// <summary>
    /// This structure is used for BACnet transmission
    /// </summary>
    public struct Packet
    {
        /// <summary>
        /// The pack number associated with the BACnet pack
        /// </summary>
        public int PackNumber;
        /// <summary>
        /// The data to send as a string
        /// </summary>
        public string PackData;
        /// <summary>
        /// The CRC for the string
        /// </summary>
        public int PackDataCheck;
    }
}
