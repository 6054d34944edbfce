/*
 * Holds a boolean parameter that occupies one byte. The parameterless ToBigEndianBytes writes true
 * as 0xFF and false as 0x00. Reading goes through BitConverter.ToBoolean, so any nonzero byte
 * reads as true. The conversion methods catch exceptions and return null or false instead of
 * throwing.
 */
using System;
using System.Linq;
using System.Text;

namespace BradaTia.FieldBus.Profibus.Devices.Params
{
    public class BooleanParam : GenericParam<bool>
    {
        public override ParamTypeCode GetParamTypeCode()
        {
            return ParamTypeCode.Boolean;
        }
        /// <summary>
        /// The size argument is ignored; the base always receives a size of 1.
        /// </summary>
        public BooleanParam(string name, string label, ushort size, StoreClass storeage, bool isCanWrite, Addressing address) : base(name, label, 1, storeage, isCanWrite, address)
        {
            this.MinValue = false;
            this.MaxValue = true;
        }
        public override Param Clone()
        {
            BooleanParam clone = new BooleanParam(Name, Label, size, Storeage, IsCanWrite, Address);
            clone.Value = Value;
            return clone;
        }
        public override byte[] ToBigEndianBytes()
        {
            byte[] result = new byte[1];
            // True becomes 0xFF here, whereas the object overload below produces 0x01, because
            // BitConverter.GetBytes(bool) gives a single byte of 1 or 0.
            result[0] = this.Value ? (byte)0xFF : (byte)0x00;
            return result;

        }
        public override byte[] ToBigEndianBytes(object value)
        {
            try
            {
                bool valTObj = Convert.ToBoolean(value);
                byte[] bytes = BitConverter.GetBytes(valTObj);
                Array.Reverse(bytes);//转换成大小端。转换成小端又转换成大端，最后结果同转换大端结果一致
                return bytes;
            }
            catch
            {
                return null;

            }
        }

        public static bool ToBoolean(byte[] bigEndianBytes, int startIndex)
        {
            // Any nonzero byte is true, so 0xFF and 0x01 both read as true. An index outside the
            // array throws, and the callers catch that.
            return BitConverter.ToBoolean(bigEndianBytes, startIndex);
        }
        public override object Parse(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                bool result = ToBoolean(bigEndianBytes, startIndex);
                return result;
            }
            catch (Exception)
            {
                return null;
            }

        }
        public override object Parse(string str)
        {
            bool result = false;
            try
            {
                // Convert.ToBoolean accepts "True" or "false" in any letter case. Other text
                // throws, and the empty catch leaves the result false.
                result = Convert.ToBoolean(str);
            }
            catch
            {
            }
            return result;

        }
        public override bool SetValue(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                bool valObj = ToBoolean(bigEndianBytes, startIndex);
                // The backing field is written directly, and the value is not compared with
                // MinValue or MaxValue.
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
                bool valTObj = Convert.ToBoolean(valObj);
                this.value = valTObj;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public override string ToString()
        {
            return value.ToString();
        }

        public override string ToString(string format)
        {
            // The format is ignored, so the output is always "True" or "False".
            return value.ToString();
        }

        public override string ToString(string format, IFormatProvider provider)
        {
           
                return value.ToString(provider);
            
            
        }
    }
}
