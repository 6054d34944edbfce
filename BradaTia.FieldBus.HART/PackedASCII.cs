namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// HART packed ASCII: each character of 0x20..0x5F (space, digits, upper-case letters and
    /// signs) is kept as its low 6 bits, so 4 characters fill 3 bytes, the first character in the
    /// top bits.
    /// </summary>
    public static class PackedASCII
    {
        /// <summary>
        /// ASCII codes of count packed bytes from offset: 4 characters for each whole group of 3
        /// bytes. A 6-bit code below 0x20 stands for 0x40..0x5F ('@', letters, ...).
        /// </summary>
        public static byte[] Decode(byte[] src, int offset, int count)
        {
            byte[] chars = new byte[count / 3 * 4];
            for (int group = 0; group < count / 3; group++)
            {
                int at = offset + group * 3;
                int bits = (src[at] << 16) | (src[at + 1] << 8) | src[at + 2];
                for (int j = 0; j < 4; j++)
                {
                    int code = (bits >> (18 - 6 * j)) & 0x3F;
                    chars[group * 4 + j] = (byte)(code < 0x20 ? code + 0x40 : code);
                }
            }
            return chars;
        }

        /// <summary>
        /// The first charCount characters of text, padded with spaces and in upper case, as
        /// charCount * 3 / 4 bytes. A null text is all spaces; a character without a packed code
        /// becomes '?'.
        /// </summary>
        public static byte[] Encode(string text, int charCount)
        {
            string chars = (text ?? string.Empty).ToUpperInvariant().PadRight(charCount);
            byte[] dest = new byte[charCount * 3 / 4];
            for (int group = 0; group < charCount / 4; group++)
            {
                int bits = 0;
                for (int j = 0; j < 4; j++)
                {
                    char c = chars[group * 4 + j];
                    bits = (bits << 6) | ((c >= 0x20 && c <= 0x5F ? c : '?') & 0x3F);
                }
                dest[group * 3] = (byte)(bits >> 16);
                dest[group * 3 + 1] = (byte)(bits >> 8);
                dest[group * 3 + 2] = (byte)bits;
            }
            return dest;
        }
    }
}
