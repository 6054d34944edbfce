/*
 * Holds a signed 16-bit device parameter and converts it between a value, text and the two-byte
 * big-endian wire form. Writes go through ToBigEndianBytes(object), which accepts decimal text,
 * 0x-prefixed hex text or any convertible object. Reads go through ToInt16, which reverses the two
 * bytes back into host order for BitConverter. Failures come back as null, false or 0 rather than
 * as exceptions.
 */
using System;
using System.Linq;
using System.Text;

namespace BradaTia.FieldBus.Profibus.Devices.Params
{
    public class Int16Param : GenericParam<Int16>
    {

        public override ParamTypeCode GetParamTypeCode()
        {
            return ParamTypeCode.Int16;
        }

        /// <summary>
        /// The size argument is ignored; Size is always 2.
        /// </summary>
        public Int16Param(String name, String label, UInt16 size, StoreClass storeage,Boolean isCanWrite, Addressing address)
            : base(name, label, 2, storeage, isCanWrite, address)
        {
            MinValue = Int16.MinValue;
            MaxValue = Int16.MaxValue;
        }

        public override Param Clone()
        {
            Int16Param entity = new Int16Param(Name, Label, size, Storeage, IsCanWrite, Address);
            entity.Value = Value;
            return entity;
        }

        public override byte[] ToBigEndianBytes()
        {
            // On a little-endian host the reversal puts the high byte first, so a value of -2
            // gives {0xFF, 0xFE}.
            Byte[] bytes = BitConverter.GetBytes(Value);
            Array.Reverse(bytes);
            return bytes;
        }

        public override byte[] ToBigEndianBytes(object value)
        {
            Int16 val = 0;
            try
            {
                if (value is String)
                {
                    Int32 fromBase = 10;
                    String strVal = value as String;
                    if (strVal != null)
                    {
                        strVal = strVal.TrimStart();
                        // Leading spaces are trimmed, and only a leading 0x or 0X switches to base
                        // 16: "0x1234" gives 4660 and the bytes {0x12, 0x34}. Out-of-range text
                        // such as "40000" makes Convert throw, and the catch returns null.
                        if (strVal.StartsWith("0x") || strVal.StartsWith("0X")) fromBase = 16;
                    }
                    val = Convert.ToInt16(strVal, fromBase);
                }
                else
                {
                    val = Convert.ToInt16(value);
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
        /// 字节序列转为Int16
        /// </summary>
        /// <param name="bigEndianBytes">大端字节序列</param>
        /// <param name="startIndex">起始索引</param>
        /// <returns></returns>
        public static Int16 ToInt16(Byte[] bigEndianBytes, Int32 startIndex)
        {
            Byte[] ucBuff = null;
            // If fewer than two bytes remain from startIndex, ucBuff stays null and BitConverter
            // throws; Parse turns that into null and SetValue into false.
            if (bigEndianBytes != null && bigEndianBytes.Length >= startIndex + 2)
            {
                ucBuff = new Byte[2];
                Array.Copy(bigEndianBytes, startIndex, ucBuff, 0, 2);
                Array.Reverse(ucBuff);
            }
            return BitConverter.ToInt16(ucBuff, 0);
        }

        public override object Parse(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                Int16 rValue = ToInt16(bigEndianBytes,startIndex);
                return rValue;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override object Parse(String str)
        {
            Int16 curVal = 0;
            try
            {
                // Unparsable or out-of-range text leaves 0, so a returned 0 does not show whether
                // parsing worked. Hex text is not read here.
                curVal = Convert.ToInt16(str);
            }
            catch { }
            return curVal;
        }

        // 按指定数据修改对象的状态
        public override bool SetValue(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                Int16 rValue = ToInt16(bigEndianBytes,startIndex);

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
                // Convert rounds non-integral numbers, and values outside the Int16 range throw
                // and give false. The backing field is set directly.
                Int16 rValue = Convert.ToInt16(valObj);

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
