using System;
using System.Globalization;

namespace BradaTia.FieldBus.Profibus.Devices.Params
{
    /// <summary>
    /// A four-byte IEEE single parameter that is stored on the wire most significant byte first,
    /// shown with Decimals digits after the point.
    /// </summary>
    public class FloatParam : GenericParam<Single>
    {
        private byte databits = 7;
        private byte decimals = 3;

        public override ParamTypeCode GetParamTypeCode()
        {
            return ParamTypeCode.Float;
        }

        /// <summary>
        /// The size argument is not used; the base always receives 4.
        /// </summary>
        public FloatParam(String name, String label, UInt16 size, StoreClass storeage, Boolean isCanWrite, Addressing address)
            : base(name, label, 4, storeage, isCanWrite, address)
        {
            MinValue = Single.MinValue;
            MaxValue = Single.MaxValue;
        }

        /// <summary>
        /// Digits shown in all, from the DD's format.
        /// </summary>
        public byte Databits
        {
            get { return databits; }
            set { databits = value; }
        }

        /// <summary>
        /// Digits shown after the point, from the DD's format.
        /// </summary>
        public byte Decimals
        {
            get { return decimals; }
            set { decimals = value; }
        }

        /// <summary>
        /// A DD format is "databits.decimals", e.g. "7.3"; decimals may not exceed databits.
        /// </summary>
        public static bool ParseDisplayFormat(string format, out byte databits, out byte decimals)
        {
            databits = 0;
            decimals = 0;
            if (string.IsNullOrEmpty(format))
                return false;

            string[] parts = format.Split('.');
            return parts.Length == 2 && byte.TryParse(parts[0], out databits) && byte.TryParse(parts[1], out decimals)
                && decimals <= databits;
        }

        public override Param Clone()
        {
            FloatParam entity = new FloatParam(Name, Label, size, Storeage, IsCanWrite, Address);
            entity.Value = Value;
            entity.databits = databits;
            entity.decimals = decimals;
            return entity;
        }

        public override byte[] ToBigEndianBytes()
        {
            Byte[] bytes = BitConverter.GetBytes(Value);
            Array.Reverse(bytes);
            return bytes;
        }

        /// <summary>
        /// Numbers and invariant-culture text, e.g. 1.5, 0f or "1.5". Bad input returns null.
        /// </summary>
        public override byte[] ToBigEndianBytes(object value)
        {
            try
            {
                Byte[] bytes = BitConverter.GetBytes(Convert.ToSingle(value, CultureInfo.InvariantCulture));
                Array.Reverse(bytes);
                return bytes;
            }
            catch
            {
                return null;
            }
        }

        public static Single ToSingle(Byte[] bigEndianBytes, Int32 startIndex)
        {
            Byte[] ucBuff = new Byte[4];
            Array.Copy(bigEndianBytes, startIndex, ucBuff, 0, 4);
            Array.Reverse(ucBuff);
            return BitConverter.ToSingle(ucBuff, 0);
        }

        public override object Parse(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                return ToSingle(bigEndianBytes, startIndex);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Unparsable text yields 0, as for the other numeric params.
        /// </summary>
        public override object Parse(String str)
        {
            Single curVal = 0;
            Single.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out curVal);
            return curVal;
        }

        public override bool SetValue(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                this.value = ToSingle(bigEndianBytes, startIndex);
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
                this.value = Convert.ToSingle(valObj, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public override String ToString()
        {
            return Format(this.value, decimals);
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
