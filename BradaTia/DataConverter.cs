using System;

namespace BradaTia
{
    /// <summary>
    /// Values as the instrument's devices send them: big-endian (network order).
    /// </summary>
    public static class DataConverter
    {
        public static float ToSingle(byte[] value, int startIndex)
        {
            return IBitConverter.ToSingle(value, startIndex, false);
        }

        public static byte[] GetBytes(float value)
        {
            return IBitConverter.GetBytes(value, false);
        }

        public static byte[] GetBytes(ushort value)
        {
            return IBitConverter.GetBytes(value, false);
        }
    }

    /// <summary>
    /// BitConverter with a chosen byte order: littleEndian false gives big-endian bytes.
    /// </summary>
    public static class IBitConverter
    {
        private static byte[] Order(byte[] bytes, bool littleEndian)
        {
            if (BitConverter.IsLittleEndian != littleEndian) Array.Reverse(bytes);
            return bytes;
        }

        private static byte[] Slice(byte[] value, int startIndex, int count, bool littleEndian)
        {
            byte[] bytes = new byte[count];
            Array.Copy(value, startIndex, bytes, 0, count);
            return Order(bytes, littleEndian);
        }

        public static byte[] GetBytes(int value, bool littleEndian) { return Order(BitConverter.GetBytes(value), littleEndian); }
        public static byte[] GetBytes(float value, bool littleEndian) { return Order(BitConverter.GetBytes(value), littleEndian); }
        public static byte[] GetBytes(ushort value, bool littleEndian) { return Order(BitConverter.GetBytes(value), littleEndian); }

        public static ushort ToUInt16(byte[] value, int startIndex, bool littleEndian) { return BitConverter.ToUInt16(Slice(value, startIndex, 2, littleEndian), 0); }
        public static short ToInt16(byte[] value, int startIndex, bool littleEndian) { return BitConverter.ToInt16(Slice(value, startIndex, 2, littleEndian), 0); }
        public static float ToSingle(byte[] value, int startIndex, bool littleEndian) { return BitConverter.ToSingle(Slice(value, startIndex, 4, littleEndian), 0); }
    }
}
