using System;
using System.Linq;
using System.Text;

namespace BradaTia.FieldBus.Profibus.Devices.Params
{
    /// <summary>
    /// A two-byte unsigned parameter that is stored on the wire most significant byte first.
    /// </summary>
    public class UInt16Param : GenericParam<UInt16>
    {

        public override ParamTypeCode GetParamTypeCode()
        {
            return ParamTypeCode.UInt16;
        }

        /// <summary>
        /// The size argument is not used; the base always receives 2.
        /// </summary>
        public UInt16Param(String name, String label, UInt16 size, StoreClass storeage,Boolean isCanWrite, Addressing address)
            : base(name, label, 2, storeage, isCanWrite, address)
        {
            MinValue = UInt16.MinValue;
            MaxValue = UInt16.MaxValue;
        }

        public override Param Clone()
        {
            UInt16Param entity = new UInt16Param(Name, Label, size, Storeage, IsCanWrite, Address);
            entity.Value = Value;
            return entity;
        }

        public override byte[] ToBigEndianBytes()
        {
            // BitConverter uses host order, which is little-endian on Windows, and the reversal
            // makes it big-endian. For example, 0x1234 becomes 12 34.
            Byte[] bytes = BitConverter.GetBytes(Value);
            Array.Reverse(bytes);
            return bytes;
        }

        /// <summary>
        /// Text starting with "0x" or "0X" is parsed as hex and other text as decimal. Bad or
        /// out-of-range input returns null.
        /// </summary>
        public override byte[] ToBigEndianBytes(object value)
        {
            UInt16 val = 0;
            try
            {
                if (value is String)
                {
                    Int32 fromBase = 10;
                    String strVal = value as String;
                    if (strVal != null)
                    {
                        strVal = strVal.TrimStart();
                        if (strVal.StartsWith("0x") || strVal.StartsWith("0X")) fromBase = 16;
                    }
                    val = Convert.ToUInt16(strVal, fromBase);
                }
                else
                {
                    val = Convert.ToUInt16(value);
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
        /// 字节序列转为UInt16
        /// </summary>
        /// <param name="bigEndianBytes">大端字节序列</param>
        /// <param name="startIndex">起始索引</param>
        /// <returns></returns>
        public static UInt16 ToUInt16(Byte[] bigEndianBytes, Int32 startIndex)
        {
            Byte[] ucBuff = null;
            if (bigEndianBytes != null && bigEndianBytes.Length >= startIndex + 2)
            {
                ucBuff = new Byte[2];
                Array.Copy(bigEndianBytes, startIndex, ucBuff, 0, 2);
                Array.Reverse(ucBuff);
            }
            return BitConverter.ToUInt16(ucBuff, 0);
        }


        public override object Parse(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                UInt16 rValue = ToUInt16(bigEndianBytes,startIndex);
                return rValue;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Unparsable text yields 0, not null, and hex prefixes are not accepted here.
        /// </summary>
        public override object Parse(String str)
        {
            UInt16 curVal = 0;
            try
            {
                curVal = Convert.ToUInt16(str);
            }
            catch { }
            return curVal;
        }

        public override bool SetValue(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                UInt16 rValue = ToUInt16(bigEndianBytes,startIndex);

                // 修改Param的值
                this.value = rValue;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Convert.ToUInt16 rounds fractional numbers and rejects negative values. On failure the
        /// value is left unchanged.
        /// </summary>
        public override bool SetValue(object valObj)
        {
            try
            {
                UInt16 rValue = Convert.ToUInt16(valObj);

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
