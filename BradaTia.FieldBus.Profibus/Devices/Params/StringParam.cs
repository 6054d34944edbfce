/*
 * Holds a text parameter of fixed length Size, converted with Encoding.Default in both directions.
 * Decoding reads exactly Size bytes and trims only trailing NUL characters. A value written with
 * the object overload is padded with spaces to Size. ConfigPACommand also uses the static ToString
 * here to decode device names. Equality compares only against plain strings and ignores case.
 */
using System;
using System.Text;

namespace BradaTia.FieldBus.Profibus.Devices.Params
{
    public class StringParam : GenericParam<string>
    {
        public override ParamTypeCode GetParamTypeCode()
        {
            return ParamTypeCode.String;
        }

        public StringParam(string name, string label, ushort size, StoreClass storeage, bool isCanWrite, Addressing address) : base(name, label, size, storeage, isCanWrite, address) { }

        public override Param Clone()
        {
            StringParam clone = new StringParam(Name, Label, size, Storeage, IsCanWrite, Address);
            clone.Value= Value;
            return clone;
        }

        public override byte[] ToBigEndianBytes()
        {
            // A null or empty value gives null instead of an empty array. A non-empty value gives
            // its encoded length, not Size.
            if (string.IsNullOrEmpty(Value)) return null;
            return Encoding.Default.GetBytes(Value);
        }
        public override byte[] ToBigEndianBytes(object value)
        {
            try
            {
                string strVal = Convert.ToString(value);
                byte[] reqBytes = new byte[Size];
                // Pre-filling with 0x20 space-pads short text. For example, with Size 8 and "AB",
                // an ASCII-compatible encoding gives 41 42 20 20 20 20 20 20. Text whose encoding
                // is longer than Size throws inside GetBytes and ends in the null return.
                for (int i = 0; i < reqBytes.Length; i++) reqBytes[i] = 0x20;
                Encoding.Default.GetBytes(strVal, 0, strVal.Length, reqBytes, 0);
                return reqBytes;
            }
            catch
            {
                return null;
                
            }
        }
        public static string ToString(byte[] bigEndianBytes, int startIndex, int length)
        {
           // This returns null when the requested range runs past the buffer. Space padding is
           // kept, because only '\0' is trimmed. For example, "PT100\0\0\0" becomes "PT100".
           if(bigEndianBytes!=null && bigEndianBytes.Length >= startIndex + length)
            {
                string result = Encoding.Default.GetString(bigEndianBytes, startIndex, length);
                if (result != null)
                    result = result.TrimEnd(new char[] { '\0' });//移除结尾的空字符
                return result;
            }
            return null;
        }
        public override object Parse(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                string result = ToString(bigEndianBytes,startIndex,Size);
                return result;
            }
            catch (Exception)
            {
                return null;
            }

        }
        public override object Parse(string str)
        {
            return str;
        }
        public override bool SetValue(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                string valObj = ToString(bigEndianBytes, startIndex, Size);
                // A null result means the buffer was too short, and the current value is left
                // unchanged.
                if (valObj == null) return false;
                this.value = valObj;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public override bool SetValue(object valObj)
        {
            try
            {
                string valTObj = Convert.ToString(valObj);
                this.value = valTObj;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public override bool Equals(object valObj)
        {
            if (valObj is string)
            {
                string valTObj = valObj as string;
                // Another StringParam never compares equal here, because only string arguments are
                // accepted.
                return string.Equals(this.value, valTObj, StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }
        public override string ToString()
        {
            // Passes a null format, so a null value gives an empty string instead of null.
            return ToString(null);
        }

        public override string ToString(string format)
        {
            if (Value != null) return Value;
            return string.Empty;
        }

        public override string ToString(string format, IFormatProvider provider)
        {
            if (Value != null) return Value;
            return string.Empty;
        }
    }
}
