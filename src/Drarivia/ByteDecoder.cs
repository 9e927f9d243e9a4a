/// <summary>
/// Decodes data in place and returns the same array, using bytes 0 to 2 of key. Each byte is XORed
/// with key[1], with the previous encoded byte plus 3, and with one byte of a linear congruential
/// stream. Each 16-bit output of that stream covers two bytes.
/// </summary>
internal static class ByteDecoder {
    public static byte[] Decode(byte[] key, byte[] data) {
        byte keyByte = key[1];
        int length = data.Length;
        byte previous = (byte)((uint)length + 11U ^ (uint)keyByte + 7U);
        uint seed = ((uint)key[0] | (uint)key[2] << 8) + ((uint)previous << 3);
        ushort random = 0;
        for (int index = 0; index < length; ++index) {
            if ((index & 1) == 0) {
                seed = unchecked(seed * 214013U + 2531011U);
                random = (ushort)(seed >> 16);
            }
            byte low = (byte)random;
            random >>= 8;
            byte current = data[index];
            data[index] = (byte)((uint)current ^ (uint)keyByte ^ (uint)(previous + 3) ^ (uint)low);
            previous = current;
        }
        return data;
    }
}
