namespace LORRIRIA
{
    /// <summary>
    /// Computes and checks the CRC of a block of bytes.
    /// </summary>
    public class CRCGenerator
    {
        public enum CRCType
        {
            /// <summary>CRC-16/CCITT-FALSE: polynomial 0x1021, initial value 0xFFFF, not reflected.</summary>
            CCITTFalse16Bit
        }

        private const ushort Polynomial = 0x1021;
        private const ushort Initial = 0xFFFF;

        public CRCGenerator(CRCType type)
        {
            Type = type;
        }

        public CRCType Type { get; }

        public ushort Compute(byte[] data, int offset, int count)
        {
            ushort crc = Initial;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ Polynomial) : (ushort)(crc << 1);
            }
            return crc;
        }

        /// <summary>
        /// Whether the last two bytes of the block (high byte first) are the CRC of the bytes before them.
        /// </summary>
        public bool Test(byte[] data)
        {
            int length = data.Length - 2;
            return length >= 0 && Compute(data, 0, length) == (ushort)((data[length] << 8) | data[length + 1]);
        }
    }
}
