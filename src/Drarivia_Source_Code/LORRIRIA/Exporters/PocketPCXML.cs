using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using VelleNix;

namespace LORRIRIA.Exporters
{
    /// <summary>
    /// Class representing the information parsed from a PocketPCXML file
    /// </summary>
    [XmlRoot("VelleNix_PocketPC")]
    public class PocketPCXML
    {
        /// <summary>
        /// XmlSerializer writes these public fields as elements in declaration order.
        /// </summary>
        public int ModelLength;
        public int ModelCheck;
        public String ModelInfoBytes = String.Empty;
        public int ConfigLength;
        public int ConfigCheck;
        public String ConfigurationBytes = String.Empty;
        public int TotalDataLength;
        public int DataLengthPerPack;
        public int TotalPacks;

        [XmlElement]
        public Packet[] Packets;

        public int DataStreamCheck;

        private PocketPCXML()
        {
        }

        /// <summary>
        /// Serilaizes the provided values to a PocketPCXML file
        /// </summary>
        /// <param name="aryReceivedModelInfo">byte array representing device model information</param>
        /// <param name="aryReceivedConfiguration">byte array representing device configuration</param>
        /// <param name="aryDataStream">byte array representing device data</param>
        /// <param name="FileName">file name to save to</param>
        public static void SerializeToXML(byte[] aryReceivedModelInfo, byte[] aryReceivedConfiguration,
            byte[] aryDataStream, string FileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof (PocketPCXML));

            PocketPCXML PocketPC = new PocketPCXML();

            #region Model Info Bytes

            string tmpstr = string.Empty;
            int checksum1 = 0x00;
            foreach (Byte a in aryReceivedModelInfo)
            {
                // Each byte is written in decimal followed by a comma. {1,200} gives "1,200," and
                // a check of 201. {200,100} sums to 300, and 300 & 0xFF gives 44.
                tmpstr += a + ",";
                checksum1 += a;
            }
            PocketPC.ModelInfoBytes = tmpstr;
            PocketPC.ModelCheck = checksum1 & 0xFF;
            PocketPC.ModelLength = aryReceivedModelInfo.Length;

            #endregion

            #region Configuration Bytes

            tmpstr = string.Empty;
            int checksum2 = 0x00;
            foreach (Byte a in aryReceivedConfiguration)
            {
                tmpstr += a + ",";
                checksum2 += a;
            }
            PocketPC.ConfigurationBytes = tmpstr;
            PocketPC.ConfigCheck = checksum2 & 0xFF;
            PocketPC.ConfigLength = aryReceivedConfiguration.Length;

            #endregion

            #region Data Bytes

            int checksum3 = 0x00;
            Packet onyPack = new Packet();

            // Each byte needs at most three digits plus a comma.
            StringBuilder sBuild = new StringBuilder(aryDataStream.Length * 4);
            foreach (Byte a in aryDataStream)
            {
                sBuild.Append(a + ",");
                checksum3 += a;
            }

            // The whole stream goes into one packet, so the per-pack length equals the total and
            // the stream check equals the packet check.
            onyPack.PackNumber = 1;
            onyPack.PackData = sBuild.ToString();
            onyPack.PackDataCheck = checksum3 & 0xFF;

            PocketPC.TotalDataLength = aryDataStream.Length;
            PocketPC.DataLengthPerPack = aryDataStream.Length;
            PocketPC.TotalPacks = 1;

            PocketPC.Packets = new[] {onyPack};
            PocketPC.DataStreamCheck = onyPack.PackDataCheck;

            #endregion

            XmlSerializerNamespaces xmlns = new XmlSerializerNamespaces();
            // The empty prefix/namespace pair stops the serializer from adding xsi and xsd
            // declarations to the root.
            xmlns.Add(string.Empty, string.Empty);

            using (StreamWriter writer = new StreamWriter(FileName))
                serializer.Serialize(writer, PocketPC, xmlns);
        }

        /// <summary>
        /// Parses a Pocket PC XML file and returns a PocketPC object
        /// </summary>
        /// <param name="filename">PocketPCXML file to popluate the PocketPC object with</param>
        /// <returns>the PocketPC object populated with the parsed XML information</returns>
        public static PocketPCXML Deserialize(string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof (PocketPCXML));
            using (StreamReader reader = new StreamReader(filename))
                return serializer.Deserialize(reader) as PocketPCXML;
        }

        /// <summary>
        /// Parses a Pocket PC XML file and returns a Dataset object
        /// </summary>
        /// <param name="filename">PocketPCXML file to popluate the Dataset object with</param>
        /// <returns>the Dataset object populated with the parsed XML information</returns>
        public static Dataset DeserializeToDataset(string filename)
        {
            var pocPc = Deserialize(filename);

            // Packet data is joined in array order before decoding.
            var device = Device.CreateVirtualDevice(stringToBytes(pocPc.ModelInfoBytes),
                stringToBytes(pocPc.ConfigurationBytes));
            var dataset = device.TranslateDataToReading(
                pocPc.Packets.SelectMany(a => stringToBytes(a.PackData)).ToArray(), false, null);
            dataset = new Dataset(dataset.Device, dataset.ReadingRate, dataset.Readings.ToList(), false);
            return dataset;
        }

        private static bool ValidateBytes(byte[] bytes, byte check, int length)
        {
            if (bytes.Length != length)
                return false;
            // The int sum is cast to byte, which keeps the low 8 bits, matching & 0xFF in
            // SerializeToXML.
            if ((byte) bytes.Sum(b => (int) b) != check)
                return false;
            return true;
        }

        private static byte[] stringToBytes(string inStr)
        {
            // The trailing comma yields an empty last item, which is skipped. byte.Parse throws on
            // non-numeric text or values above 255.
            String[] tmpStr = inStr.Split(',');
            List<byte> bytes = new List<byte>(tmpStr.Length);

            foreach (var item in tmpStr)
                if (!string.IsNullOrEmpty(item))
                    bytes.Add(byte.Parse(item));

            return bytes.ToArray();
        }
    }
}
