/*
 * An unsigned integer parameter whose value is displayed through a table of EnumeratorItem entries
 * keyed by number. The indexer turns a key into an item, either by exact lookup or, in Bit mode,
 * by joining the texts of every item whose key bits are all set in the current Value. Every
 * ToString overload goes through the indexer. Values travel as big-endian byte arrays of Size
 * bytes: ToBigEndianBytes writes them, and the private ToUInt32 reads them back for Parse and
 * SetValue.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace BradaTia.FieldBus.Profibus.Devices.Params
{
	public class EnumeratorParam : GenericParam<uint>
    {
        private bool isDisposed = false;

        public override ParamTypeCode GetParamTypeCode()
        {
            return ParamTypeCode.Enumerator;
        }

        /// <summary>
        /// The isDisposed flag makes repeated calls do nothing. The item table is cleared only on
        /// explicit disposal, and base.Dispose runs in finally even if clearing throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (isDisposed)
                return;

            try
            {
                if (disposing)
                {
                    if (items != null)
                    {
                        items.Clear();
                        items = null;
                    }
                }

                isDisposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Can be replaced, or set to null, through Items. The indexer getter tolerates null and
        /// returns DefaultItem with no data.
        /// </summary>
        private Dictionary<uint, EnumeratorItem> items = new Dictionary<uint, EnumeratorItem>();
        public Dictionary<uint, EnumeratorItem> Items
        {
            get { return items; }
            set { items = value; }
        }

        /// <summary>
        /// Value looks a key up exactly; Bit treats Value as a set of flags and combines the
        /// matching items.
        /// </summary>
        public enum MatchMode : byte
        {
            Value,
            Bit
        }

        private MatchMode matchMode = MatchMode.Value;
        public MatchMode Match
        {
            get { return matchMode; }
            internal set { matchMode = value; }
        }

        public struct EnumeratorItem
        {
            private uint value;
            private object data;
            private bool isCanWrite;

            /// <summary>
            /// Shared by all callers: the indexer overwrites its Data on each miss or Bit lookup,
            /// then returns a copy of the struct. Its Value is never set, so it stays 0.
            /// </summary>
            public static EnumeratorItem DefaultItem;

            public uint Value { get { return value; } }
            public object Data { get { return data; } internal set { data = value; } }
            public bool IsCanWrite { get { return isCanWrite; } }

            public EnumeratorItem(uint val, object data, bool canWrite)
            {
                this.value = val;
                this.data = data;
                this.isCanWrite = canWrite;
            }

            public EnumeratorItem(uint val, String str, bool canWrite)
            {
                this.value = val;
                this.data = str;
                this.isCanWrite = canWrite;
            }

            public EnumeratorItem(uint val, Param param, bool canWrite)
            {
                this.value = val;
                this.data = param;
                this.isCanWrite = canWrite;
            }

            /// <summary>
            /// Strings are returned as they are, and a Param gives its own text only when IsGood.
            /// Anything else falls back to the decimal Value, so DefaultItem with null Data prints
            /// "0".
            /// </summary>
            public override String ToString()
            {
                if (Data is String)
                    return (String)Data;
                else if (Data is Param)
                {
                    Param param = Data as Param;
                    if (param != null && param.IsGood)
                        return param.ToString();
                    else
                        return (this.Value).ToString();
                }
                else
                    return (this.Value).ToString();
            }
        }

        public EnumeratorItem this[uint key]
        {
            get
            {
                if (items != null)
                {
                    try
                    {
                        if (Match == MatchMode.Value)
                            return items[key];

                        // Bit mode ignores key and tests the parameter's own Value. Example: Value
                        // 0x05 with items 0x01 "A", 0x02 "B" and 0x04 "C" yields "A, C". An item
                        // keyed 0 matches every Value, because 0 & Value is 0.
                        StringBuilder sbItems = new StringBuilder();
                        foreach (KeyValuePair<uint, EnumeratorItem> kvp in items)
                        {
                            if ((kvp.Key & Value) == kvp.Key)
                            {
                                if (sbItems.Length > 0)
                                    sbItems.Append(", ");
                                sbItems.Append(kvp.Value.Data);
                            }
                        }
                        EnumeratorItem.DefaultItem.Data = sbItems.ToString();
                        return EnumeratorItem.DefaultItem;
                    }
                    catch (KeyNotFoundException)
                    {
                        // Reached only from the exact lookup in Value mode.
                        EnumeratorItem.DefaultItem.Data = null;
                        return EnumeratorItem.DefaultItem;
                    }
                }
                else
                {
                    EnumeratorItem.DefaultItem.Data = null;
                    return EnumeratorItem.DefaultItem;
                }
            }
            set
            {
                items[key] = value;
            }
        }

        
        public EnumeratorParam(String name, String label, UInt16 size, StoreClass storeage, bool isCanWrite, Addressing address)
            : base(name, label, size, storeage, isCanWrite, address)
        {
            // Bounds follow size: 1 byte gives 0–255, 2 bytes give 0–65535, and 3 gets the full
            // UInt32 range. Other sizes leave MinValue and MaxValue unset here.
            if (size == 1)
            {
                this.MinValue = (byte)0;
                this.MaxValue = (byte)255;
            }
            else if (size == 2)
            {
                this.MinValue = (ushort)0;
                this.MaxValue = (ushort)65535;
            }
            else if (size == 3)
            {
                this.MinValue = (uint)0;
                this.MaxValue = (uint)UInt32.MaxValue;
            }
        }

        public override Param Clone()
        {
            // Only the constructor arguments and Value carry over. The clone starts with an empty
            // Items table and the Value match mode.
            EnumeratorParam param = new EnumeratorParam(this.Name, this.Label, this.size, this.Storeage, this.IsCanWrite, this.Address);
            param.Value = this.Value;
            return param;
        }

        #region SetValue

        private byte[] ToBigEndianBytes(UInt32 value)
        {
            // On a little-endian host, BitConverter gives the low byte first, so reversing puts
            // the most significant byte first. When Size is under 4, only the last Size bytes, the
            // low-order ones, are kept. Example: 0x00012345 with Size 2 becomes {0x23, 0x45}, and
            // the higher bytes are dropped.
            byte[] bytes = BitConverter.GetBytes(value);
            if (this.Size < bytes.Length)
            {
                Array.Reverse(bytes);
                
                byte[] res = new byte[this.Size];
                Array.Copy(bytes, bytes.Length - res.Length, res, 0, res.Length);
                return res;
            }
            else
            {
                Array.Reverse(bytes);
                return bytes;
            }
        }

        public override byte[] ToBigEndianBytes()
        {
            return ToBigEndianBytes(this.value);
        }

        public override byte[] ToBigEndianBytes(object value)
        {
            try
            {
                UInt32 val = 0;
                // Strings are trimmed at the start and read as hexadecimal after a 0x or 0X
                // prefix, otherwise as decimal: both "0x1F" and "31" give 31.
                if (value is String)
                {
                    int fromBase = 10;
                    String strVal = value as String;
                    if (strVal != null)
                    {
                        strVal = strVal.TrimStart();
                        if (strVal.StartsWith("0x") || strVal.StartsWith("0X"))
                            fromBase = 16;
                    }
                    val = Convert.ToUInt32(strVal, fromBase);
                }
                else
                    val = Convert.ToUInt32(value);

                return ToBigEndianBytes(val);
            }
            catch
            {
                // Unparsable text, negative or too-large numbers and other conversion failures
                // return null instead of throwing.
                return null;
            }
        }

        private UInt32 ToUInt32(byte[] bigEndianBytes, int startIndex)
        {
            // Right-aligns Size bytes into a 4-byte buffer and reverses it for BitConverter.
            // Example: with Size 2, bytes {0x12, 0x34} become {0, 0, 0x12, 0x34}, reversed to
            // {0x34, 0x12, 0, 0} and read as 0x1234. When the input is too short, the buffer stays
            // null and BitConverter throws; Parse and SetValue catch that exception.
            byte[] sourceArray = null;
            if (bigEndianBytes != null && bigEndianBytes.Length >= startIndex + this.Size)
            {
                byte[] tmpBytes = new byte[4];
                sourceArray = tmpBytes;
                Array.Copy(bigEndianBytes, startIndex, sourceArray, 4 - this.Size, this.Size);
                Array.Reverse(sourceArray);
            }
            return BitConverter.ToUInt32(sourceArray, 0);
        }

        public override object Parse(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                UInt32 val = ToUInt32(bigEndianBytes, startIndex);
                return val;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override object Parse(String str)
        {
            UInt32 val = 0;
            try
            {
                // Decimal only, unlike ToBigEndianBytes(object). Bad text leaves 0 as the result,
                // and so does null.
                val = Convert.ToUInt32(str);
            }
            catch
            { }
            return val;
        }

        public override Boolean SetValue(byte[] bigEndianBytes, int startIndex)
        {
            try
            {
                UInt32 val = ToUInt32(bigEndianBytes, startIndex);
                // On failure, the current value is kept and false is returned.
                this.value = val;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public override Boolean SetValue(Object valObj)
        {
            try
            {
                // Strings passed here are read as decimal; no hexadecimal prefix is handled.
                UInt32 val = Convert.ToUInt32(valObj);
                this.value = val;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        #endregion



        public override String ToString()
        {
            // In Bit mode, this is the comma-joined list of set flags. In Value mode, a value with
            // no item prints "0".
            return this[this.Value].ToString();
        }

        /// <summary>
        /// 重载泛型类的ToString(String format)虚方法
        /// </summary>
        /// <param name="format">转换格式</param>
        /// <returns>返回转换结果</returns>
        public override String ToString(String format)
        {
            // format is ignored; the result equals ToString().
            return this[this.Value].ToString();
        }

        /// <summary>
        /// 重载泛型类的ToString(String format, IFormatProvider provider)虚方法
        /// </summary>
        public override String ToString(String format, IFormatProvider provider)
        {
            // Both format and provider are ignored.
            return this[this.Value].ToString();
        }
        
    }
}
