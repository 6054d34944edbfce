using System;
using System.Linq;
using System.Text;

namespace BradaTia.FieldBus.Profibus.Devices.Params
{
    /// <summary>
    /// A four-byte signed parameter that is stored on the wire most significant byte first.
    /// </summary>
    public class Int32Param : GenericParam<Int32>
    {

        public override ParamTypeCode GetParamTypeCode()
        {
            return ParamTypeCode.Int32;
        }

        /// <summary>
        /// The size argument is not used; the base always receives 4.
        /// </summary>
        public Int32Param(String name, String label, UInt16 size, StoreClass storeage,Boolean isCanWrite, Addressing address)
            : base(name, label, 4, storeage, isCanWrite, address)
        {
            MinValue = Int32.MinValue;
            MaxValue = Int32.MaxValue;
        }

        public override Param Clone()
        {
            Int32Param entity = new Int32Param(Name, Label, size, Storeage, IsCanWrite, Address);
            entity.Value = Value;
            return entity;
        }

        public override byte[] ToBigEndianBytes()
        {
            // Reversing the host-order bytes gives big-endian. For example, -2 becomes FF FF FF FE.
            Byte[] bytes = BitConverter.GetBytes(Value);
            Array.Reverse(bytes);
            return bytes;
        }

        /// <summary>
        /// Hex text is read as two's complement, so "0xFFFFFFFE" gives -2. Bad or
        /// out-of-range input returns null.
        /// </summary>
        public override byte[] ToBigEndianBytes(object value)
        {
            Int32 val = 0;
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
                    val = Convert.ToInt32(strVal, fromBase);
                }
                else
                {
                    val = Convert.ToInt32(value);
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
        /// 字节序列转为Int32
        /// </summary>
        /// <param name="bigEndianBytes">大端字节序列</param>
        /// <param name="startIndex">起始索引</param>
        /// <returns></returns>
        public static Int32 ToInt32(Byte[] bigEndianBytes, Int32 startIndex)
        {
            Byte[] ucBuff = null;
            if (bigEndianBytes != null && bigEndianBytes.Length >= startIndex + 4)
            {
                ucBuff = new Byte[4];
                Array.Copy(bigEndianBytes, startIndex, ucBuff, 0, 4);
                Array.Reverse(ucBuff);
            }
            return BitConverter.ToInt32(ucBuff, 0);
        }

        public override object Parse(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                Int32 rValue = ToInt32(bigEndianBytes,startIndex);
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
            Int32 curVal = 0;
            try
            {
                curVal = Convert.ToInt32(str);
            }
            catch { }
            return curVal;
        }

        // 按指定数据修改对象的状态
        public override bool SetValue(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                Int32 rValue = ToInt32(bigEndianBytes,startIndex);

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
        /// Convert.ToInt32 rounds fractional numbers and rejects values outside the Int32 range. On
        /// failure the value is left unchanged.
        /// </summary>
        public override bool SetValue(object valObj)
        {
            try
            {
                Int32 rValue = Convert.ToInt32(valObj);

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
