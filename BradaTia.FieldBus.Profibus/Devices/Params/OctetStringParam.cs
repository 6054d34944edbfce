/*
 * Holds a fixed-length byte-string parameter whose wire form is the bytes themselves, with no
 * reordering. For a write, text is encoded with Encoding.Default and padded with spaces to Size.
 * Incoming data is copied as exactly Size bytes. Text output decodes the whole array, padding
 * included.
 */
using System;
using System.Text;

namespace BradaTia.FieldBus.Profibus.Devices.Params
{
    public class OctetStringParam : GenericParam<Byte[]>
    {
        public override ParamTypeCode GetParamTypeCode()
        {
            return ParamTypeCode.OctetString;
        }

        private Boolean isDisposed = false;

        protected override void Dispose(bool disposing)
        {
            if (isDisposed) return;
            try
            {
                if (disposing)
                {
                    if (value != null)
                    {
                        value = null;
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public OctetStringParam(String name, String label, UInt16 size, StoreClass storeage,Boolean isCanWrite, Addressing address)
            : base(name, label, size, storeage, isCanWrite, address)
        {
        }

        /// <summary>
        /// Only the settings are copied; the clone does not receive the current Value.
        /// </summary>
        public override Param Clone()
        {
            OctetStringParam entity = new OctetStringParam(Name, Label, size, Storeage, IsCanWrite, Address);
            return entity;
        }

        public override byte[] ToBigEndianBytes()
        {
            return this.Value;
        }

        public override byte[] ToBigEndianBytes(object value)
        {
            try
            {
                String str = Convert.ToString(value);
                Byte[] paramBytes = new Byte[this.Size];
                // The unused tail stays as spaces: with Size 8, "ABC" becomes 41 42 43 followed by
                // five 0x20 bytes. Text whose encoding is longer than Size makes GetBytes throw,
                // and the method returns null. A null value converts to an empty string, which
                // gives all spaces.
                for (Int32 i = 0; i < paramBytes.Length; i++) paramBytes[i] = (Byte)' ';
                Encoding.Default.GetBytes(str, 0, str.Length, paramBytes, 0);
                return paramBytes;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 从字节序列中解析字节数组
        /// </summary>
        /// <param name="bigEndianBytes">大端字节序列</param>
        /// <param name="startIndex">起始索引</param>
        /// <returns></returns>
        public override Object Parse(Byte[] bigEndianBytes, Int32 startIndex)
        {
            if (bigEndianBytes == null)
                return null;

            // 数据长度不足，无法修改
            if (bigEndianBytes.Length < (startIndex + this.Size)) return null;

            // Source bytes past Size are ignored, and the result is a new array rather than a view
            // on the source.
            Byte[] bytes = new Byte[this.Size];
            Array.Copy(bigEndianBytes, startIndex, bytes, 0, this.Size);
            return bytes;
        }

        public override Object Parse(String str)
        {
            Byte[] newValue = null;
            try
            {
                // Unlike ToBigEndianBytes(object), this result is neither padded nor cut to Size.
                // Null text makes GetBytes throw, which leaves null.
                newValue = Encoding.Default.GetBytes(str);
            }
            catch { }
            return newValue;
        }

        public override bool SetValue(byte[] bigEndianBytes, int startIndex)
        {
            Byte[] paramValue = (Byte[])Parse(bigEndianBytes, startIndex);
            if (paramValue == null)
                return false;

            this.value = paramValue;
            return true;
        }

        public override bool SetValue(Object valObj)
        {
            if (valObj is Byte[])
            {
                Int32 copyLen = this.Size;
                Byte[] buff2 = valObj as Byte[];
                if (buff2 == null) return false;
                Byte[] buff1 = new Byte[this.Size];
                for (Int32 i = 0; i < buff1.Length; i++) buff1[i] = (Byte)' ';
                // The value is fitted to Size: with Size 4, {1, 2} becomes {1, 2, 0x20, 0x20} and
                // {1, 2, 3, 4, 5, 6} becomes {1, 2, 3, 4}. Input that is not a byte array returns
                // false and leaves the value unchanged.
                if (copyLen > buff2.Length) copyLen = buff2.Length;
                Array.Copy(buff2, 0, buff1, 0, copyLen);
                this.value = buff1;
                return true;
            }
            return false;
        }

        public override Boolean Equals(Object valObj)
        {
            // Object.Equals compares arrays by reference, so the same contents in a different
            // array do not count as equal.
            return Object.Equals(this.value, valObj);
        }

        public override String ToString()
        {
            if (value != null && value.Length > 0)
                return Encoding.Default.GetString(value, 0, value.Length);
            else
                return String.Empty;
        }

        public override string ToString(string format)
        {
            return this.ToString();
        }

        public override String ToString(String format, IFormatProvider provider)
        {
            return this.ToString();
        }
    }
}
