using System;

namespace BradaTia.FieldBus.Profibus.Devices.Params
{
    /// <summary>
    /// A one-byte signed parameter with range -128..127.
    /// </summary>
    public class Int8Param : GenericParam<SByte>
    {
        public override ParamTypeCode GetParamTypeCode()
        {
            return ParamTypeCode.Int8;
        }

        /// <summary>
        /// The size argument is not used; the base always receives 1.
        /// </summary>
        public Int8Param(String name, String label, UInt16 size, StoreClass storeage,Boolean isCanWrite, Addressing address)
            : base(name, label, 1, storeage, isCanWrite, address)
        {
            MinValue = SByte.MinValue;
            MaxValue = SByte.MaxValue;
        }

        public override Param Clone()
        {
            Int8Param entity = new Int8Param(Name, Label, size, Storeage, IsCanWrite, Address);
            entity.Value = Value;
            return entity;
        }

        public override byte[] ToBigEndianBytes()
        {
            Byte[] bytes = new Byte[1];
            bytes[0] = (Byte)this.value;
            return bytes;
        }

        /// <summary>
        /// Text starting with "0x" or "0X" is parsed as hex and other text as decimal. For example,
        /// "0xFF" and "-1" both give { 0xFF }. Bad or out-of-range input returns null instead of
        /// throwing.
        /// </summary>
        public override byte[] ToBigEndianBytes(object value)
        {
            SByte val = 0;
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
                    val = Convert.ToSByte(strVal, fromBase);
                }
                else
                {
                    val = Convert.ToSByte(value);
                }

                Byte[] bytes = new Byte[1];
                bytes[0] = (Byte)val;
                return bytes;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 字节序列转为Int8
        /// </summary>
        /// <param name="bigEndianBytes">大端字节序列</param>
        /// <param name="startIndex">起始索引</param>
        /// <returns></returns>
        public static SByte ToSByte(Byte[] bigEndianBytes, Int32 startIndex)
        {
            if (bigEndianBytes == null) throw new ArgumentNullException("bigEndianBytes");

            // A start index past the end throws here. A negative index passes this check and fails
            // on the array access instead.
            if (bigEndianBytes.Length < startIndex + 1) throw new ArgumentOutOfRangeException("startIndex");

            return (SByte)bigEndianBytes[startIndex];
        }


        public override object Parse(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                SByte rValue = ToSByte(bigEndianBytes,startIndex);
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
            SByte curVal = 0;
            try
            {
                curVal = Convert.ToSByte(str);
            }
            catch { }
            return curVal;
        }

        public override bool SetValue(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                SByte rValue = ToSByte(bigEndianBytes, startIndex);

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
        /// Convert.ToSByte rounds fractional numbers and rejects values outside -128..127. On failure
        /// the current value is left unchanged.
        /// </summary>
        public override bool SetValue(object valObj)
        {
            try
            {
                SByte rValue = Convert.ToSByte(valObj);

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
