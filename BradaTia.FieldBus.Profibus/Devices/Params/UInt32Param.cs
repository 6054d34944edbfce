/*
 * Holds an unsigned 32-bit device parameter and converts it between a value, text and the
 * four-byte big-endian wire form. Writes go through ToBigEndianBytes(object), which accepts
 * decimal text, 0x-prefixed hex text or any convertible object. Reads go through ToUInt32, which
 * reverses four bytes back into host order before BitConverter reads them. Failures come back as
 * null, false or 0 rather than as exceptions.
 */
using System;
using System.Linq;
using System.Text;

namespace BradaTia.FieldBus.Profibus.Devices.Params
{
    public class UInt32Param : GenericParam<UInt32>
    {

        public override ParamTypeCode GetParamTypeCode()
        {
            return ParamTypeCode.UInt32;
        }

        /// <summary>
        /// Size is always 4; the size argument is not used.
        /// </summary>
        public UInt32Param(String name, String label, UInt16 size, StoreClass storeage,Boolean isCanWrite, Addressing address)
            : base(name, label, 4, storeage, isCanWrite, address)
        {
            MinValue = UInt32.MinValue;
            MaxValue = UInt32.MaxValue;
        }

        public override Param Clone()
        {
            UInt32Param entity = new UInt32Param(Name, Label, size, Storeage, IsCanWrite, Address);
            entity.Value = Value;
            return entity;
        }

        public override byte[] ToBigEndianBytes()
        {
            // On a little-endian host the reversal puts the most significant byte first, so 258
            // gives {0, 0, 1, 2}.
            Byte[] bytes = BitConverter.GetBytes(Value);
            Array.Reverse(bytes);
            return bytes;
        }

        public override byte[] ToBigEndianBytes(object value)
        {
            UInt32 val = 0;
            try
            {
                if (value is String)
                {
                    Int32 fromBase = 10;
                    String strVal = value as String;
                    if (strVal != null)
                    {
                        strVal = strVal.TrimStart();
                        // "0xFFFFFFFF" switches to base 16 and gives 4294967295, with the bytes
                        // {0xFF, 0xFF, 0xFF, 0xFF}. A negative decimal such as "-1" overflows,
                        // Convert throws, and the catch returns null.
                        if (strVal.StartsWith("0x") || strVal.StartsWith("0X")) fromBase = 16;
                    }
                    val = Convert.ToUInt32(strVal, fromBase);
                }
                else
                {
                    val = Convert.ToUInt32(value);
                }
                Byte[] bytes = BitConverter.GetBytes(val);
                Array.Reverse(bytes);
                return bytes;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// 字节序列转为UInt32
        /// </summary>
        /// <param name="bigEndianBytes">大端字节序列</param>
        /// <param name="startIndex">起始索引</param>
        /// <returns></returns>
        public static UInt32 ToUInt32(Byte[] bigEndianBytes, Int32 startIndex)
        {
            Byte[] ucBuff = null;
            // If fewer than four bytes remain after startIndex, ucBuff stays null and BitConverter
            // throws; Parse turns that into null and SetValue into false.
            if (bigEndianBytes != null && bigEndianBytes.Length >= startIndex + 4)
            {
                ucBuff = new Byte[4];
                Array.Copy(bigEndianBytes, startIndex, ucBuff, 0, 4);
                Array.Reverse(ucBuff);
            }
            return BitConverter.ToUInt32(ucBuff, 0);
        }


        public override object Parse(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                UInt32 rValue = ToUInt32(bigEndianBytes,startIndex);
                return rValue;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override object Parse(String str)
        {
            UInt32 curVal = 0;
            try
            {
                // Failed or out-of-range text leaves 0, which cannot be told apart from a real 0.
                // Hex text is not read here.
                curVal = Convert.ToUInt32(str);
            }
            catch { }
            return curVal;
        }

        public override bool SetValue(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                UInt32 rValue = ToUInt32(bigEndianBytes,startIndex);

                // 修改Param的值
                this.value = rValue;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public override bool SetValue(object valObj)
        {
            try
            {
                // Negative or too-large numbers throw and give false, while non-integral ones are
                // rounded by Convert. The field is written directly.
                UInt32 rValue = Convert.ToUInt32(valObj);

                // 修改Param的值
                this.value = rValue;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public override String ToString()
        {
            return this.value.ToString();
        }


        public override string ToString(string format)
        {
            return this.value.ToString(format);
        }

        public override String ToString(String format, IFormatProvider provider)
        {
            return this.value.ToString(format, provider);
        }
    }
}
