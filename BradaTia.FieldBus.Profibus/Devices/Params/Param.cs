/*
 * Serves as the abstract base for device parameters and holds their metadata: name, label, byte
 * size, store class, write flag, min and max, parent, relations, unit parameter, status and
 * addressing. Subclasses supply value encoding, parsing and comparison. Read and write requests
 * start with the bytes of the resolved Address, which falls back to the parent's when the
 * parameter has none of its own. Parse with a length checks the range and then delegates to the
 * subclass SetValue. Static helpers search parameter lists by name, by addressing or by relative
 * block and index, and format doubles into fixed-width text.
 */
namespace BradaTia.FieldBus.Profibus.Devices.Params
{
    using System;
    using System.Collections.Generic;

    using BradaTia.FieldBus.Profibus.Devices;

    public abstract class Param : IFormattable, IDisposable
    {
        #region Fields

        /// <summary>
        /// Whether this instance has been disposed.
        /// </summary>
        private bool isDisposed = false;

        /// <summary>
        /// The parameter name.
        /// </summary>
        private string name = string.Empty;

        /// <summary>
        /// Size in bytes.
        /// </summary>
        protected UInt16 size;

        /// <summary>
        /// Can write or not.
        /// </summary>
        private bool isCanWrite = false;

        private StoreClass storeage = StoreClass.N;

        private string label = string.Empty;

        private object minValue = null;

        private object maxValue = null;

        private Param parent = null;

        private List<Param> relations = null;

        private Param unitParam = null;

        private Addressing address = null;

        /// <summary>
        /// This public field also backs the virtual Status property; IsGood reads through the
        /// property, so an overriding Status decides goodness.
        /// </summary>
        public ParamStatus status;

        /// <summary>
        /// This is only stored and exposed through DoAfterWrite; nothing in this class invokes it.
        /// </summary>
        private System.Reflection.MethodInfo doAfterWrite = null;
        #endregion

        #region Constructor

        /// <summary>
        /// The address may be null here; Address then resolves through Parent, which is set
        /// afterwards through its internal setter.
        /// </summary>
        protected Param(string name, string label, UInt16 size, StoreClass storeage, bool isCanWrite, Addressing address)
        {
            this.name = name;
            this.label = label;
            this.size = size;
            this.storeage = storeage;
            this.isCanWrite = isCanWrite;
            this.address = address;
        }
        #endregion

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~Param()
        {
            Dispose(false);
        }

        /// <summary>
        /// In disposing mode, references to related parameters are dropped. The relations list is
        /// cleared in place, so any other holder of the same list reference also sees it empty.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                name = null;
                label = null;
                unitParam = null;
                parent = null;

                minValue = null;
                maxValue = null;

                address = null;

                if (relations != null)
                {
                    relations.Clear();
                    relations = null;
                }
            }

            isDisposed = true;
        }

        #endregion

        #region Abstract Members
        public abstract Param Clone();

        public abstract byte[] ToBigEndianBytes();

        public abstract byte[] ToBigEndianBytes(object value);

        public abstract object Parse(byte[] bigEndianBytes, int startIndex);

        public abstract object Parse(string str);

        public abstract bool SetValue(byte[] bigEndianBytes, int startIndex);

        public abstract bool SetValue(object valObj);

        public abstract object GetValue();

        public abstract bool Equals(object valObj);

        public abstract string ToString(string format);

        #endregion

        #region Public Properties

        /// <summary>
        /// The base returns Empty; typed subclasses can override this to report their own code.
        /// </summary>
        public virtual ParamTypeCode GetParamTypeCode()
        {
            return ParamTypeCode.Empty;
        }

        /// <summary>
        /// Gets the param name.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Gets the size in byte.
        /// </summary>
        public virtual UInt16 Size
        {
            get
            {
                return size;
            }
        }

        /// <summary>
        /// Gets or sets can write flag.
        /// </summary>
        public bool IsCanWrite
        {
            get
            {
                return isCanWrite;
            }
            internal set
            {
                isCanWrite = value;
            }
        }

        /// <summary>
        /// Gets or sets the store class.
        /// </summary>
        public StoreClass Storeage
        {
            get
            {
                return storeage;
            }
            internal set
            {
                storeage = value;
            }
        }

        /// <summary>
        /// Gets param label.
        /// </summary>
        public string Label
        {
            get
            {
                return label;
            }
        }

        /// <summary>
        /// Gets or sets the min value.
        /// The default value is null.
        /// </summary>
        public virtual object MinValue
        {
            get
            {
                return minValue;
            }
            internal set
            {
                minValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the max value.
        /// The default value is null.
        /// </summary>
        public virtual object MaxValue
        {
            get
            {
                return maxValue;
            }
            internal set
            {
                maxValue = value;
            }
        }

        /// <summary>
        /// Gets of sets parent param.
        /// </summary>
        public Param Parent
        {
            get
            {
                return parent;
            }
            internal set
            {
                parent = value;
            }
        }

        public List<Param> Relations
        {
            get
            {
                return relations;
            }
            internal set
            {
                relations = value;
            }
        }

        /// <summary>
        /// Gets or sets the param unit param.
        /// </summary>
        public virtual Param UnitParam
        {
            get
            {
                return unitParam;
            }
            set
            {
                unitParam = value;
            }
        }

        /// <summary>
        /// Gets the address.
        /// </summary>
        public Addressing Address
        {
            get
            {
                // The fallback repeats up the parent chain, so a field whose own address is null
                // uses the nearest ancestor address that is non-null. The result is null only if
                // every ancestor's address is also null.
                if (address == null && parent != null)
                {
                    return parent.Address;
                }
                else
                    return address;
            }
        }

        public System.Reflection.MethodInfo DoAfterWrite
        {
            get { return doAfterWrite; }
            internal set { doAfterWrite = value; }
        }

        /// <summary>
        /// Gets write bytes for write parameters.
        /// </summary>
        public virtual byte[] GetWriteRequest(byte[] paramsBytes)
        {
            // This requires Address to resolve to a non-null addressing, through the parent chain
            // if needed. With the base four-byte addressing and two parameter bytes, the result is
            // six bytes: the address followed by the data.
            byte[] addBytes = Address.ToBigEndianBytes();
            if (paramsBytes == null)
                return addBytes; //Addressing bytes.

            //Parameter addressing + paramsBytes
            byte[] totalBytes = new byte[addBytes.Length + paramsBytes.Length];
            Array.Copy(addBytes, totalBytes, addBytes.Length);
            Array.Copy(paramsBytes, 0, totalBytes, addBytes.Length, paramsBytes.Length);
            return totalBytes;
        }

        /// <summary>
        /// Gets read bytes for read parameters.
        /// </summary>
        public virtual byte[] GetReadRequest()
        {
            return Address.ToBigEndianBytes(); //Addressing bytes.
        }

        /// <summary>
        /// Parses the bytes and sets value.
        /// </summary>
        public virtual bool Parse(byte[] bytes, int startIndex, int length)
        {
            // Every check must pass before SetValue runs. For example, with Size 4, a 10-byte
            // buffer, startIndex 8 and length 4, the end of 12 exceeds 10 and false is returned; a
            // length of 2 against Size 4 also returns false.
            if (bytes == null || startIndex < 0 || length <= 0)
                return false;
            else if (bytes.Length < startIndex + length)
                return false;
            else if (Size == length)
                return SetValue(bytes, startIndex);
            else
                return false;
        }
        #endregion

        public virtual string ToString(string format, IFormatProvider provider)
        {
            return null;
        }


        #region Public static methods

        /// <summary>
        /// Finds the param.
        /// </summary>
        /// <param name="paramList">The param list.</param>
        /// <param name="paramName">The param name. It cannot distinguish between uppercase and lowercase letters.</param>
        public static Param Find(List<Param> paramList, string paramName)
        {
            // Matching is ordinal and ignores case. The first hit in list order wins, and a
            // top-level name is tested before that entry's StructParam fields. The search goes
            // only one level into StructParam values, so fields of deeper nested structures are
            // not reached.
            if (string.IsNullOrEmpty(paramName) || paramList == null || paramList.Count == 0)
                return null;

            foreach (Param p in paramList)
            {
                if (p != null)
                {
                    if (paramName.Equals(p.Name, StringComparison.OrdinalIgnoreCase))
                        return p;
                    else if (p is StructParam)
                    {
                        StructParam sparm = (StructParam)p;
                        if (sparm.Value != null)
                        {
                            foreach (Param fp in sparm.Value)
                            {
                                if (paramName.Equals(fp.Name, StringComparison.OrdinalIgnoreCase))
                                    return fp;
                            }
                        }
                    }
                }
            }
            return null;
        }

        public static Param Find(List<Param> paramList, Addressing addressing)
        {
            if (addressing == null || paramList == null || paramList.Count == 0)
                return null;

            foreach (Param p in paramList)
            {
                if (p == null)
                    continue;

                // This compares the resolved Address, including the parent fallback, through
                // Addressing.Equals. With the base Equals only the addressing type is compared, so
                // the first parameter of that type matches unless a derived Equals compares more.
                if (Addressing.Equals(p.Address, addressing))
                    return p;
            }

            return null;
        }

        public static Param Find(List<Param> paramList, BlockType blockType, byte blockNumber, byte index)
        {
            if (paramList == null || paramList.Count == 0)
                return null;

            RelAddressing relAdd;
            foreach (Param p in paramList)
            {
                // This reads the private address field rather than the Address property.
                // Parameters that only inherit an address from their parent are skipped, and only
                // those with Relative type are cast to RelAddressing and compared.
                if (p != null && p.address != null)
                {
                    if (p.address.Type == AddressingType.Relative)
                    {
                        relAdd = (RelAddressing)p.address;
                        if (relAdd.Equals(blockType, blockNumber, index))
                            return p;
                    }
                }
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Gets or sets param status.
        /// </summary>
        public virtual ParamStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        /// <summary>
        /// Gets the flag indecating whether the param is good status.
        /// </summary>
        public bool IsGood
        {
            get
            {
                if (Status == ParamStatus.Good)
                    return true;
                else
                    return false;
            }
        }


        #region Help static methods

        /// <summary>
        /// The integer digit count comes from the truncated absolute value. Non-finite values, or
        /// more integer digits than databits, produce filler text. For example, 123.4 with databits
        /// 2 gives "--" at 0 decimals and "-.-" at 1 decimal.
        /// </summary>
        public static string FormatEx(double value, int databits, int decimals, char replaceChar)
        {
            int intBits = Param.Integerbits((long)Math.Abs(value));
            if (double.IsNaN(value) || double.IsInfinity(value) || intBits > databits)
            {
                if (decimals == 0)
                    return new string(replaceChar, databits);
                else
                    return string.Format("{0}.{1}", new string(replaceChar, databits - decimals), new string(replaceChar, decimals));
            }

            value = Math.Round(value, decimals);
            // Decimals shrink so that integer digits plus decimals fit databits. For example,
            // 123.456 with databits 4 and decimals 2 has 3 integer digits, so decimals drops to 1
            // and the output is " 123.5".
            if (intBits + decimals > databits)
                decimals = databits - intBits;

            string s = string.Format("{0:F" + decimals + "}", Math.Abs(value));
            // The sign takes one leading character, a space or "-", and zeros pad the number to
            // databits plus one when there is a decimal point. For example, 3.14159 with databits
            // 4 and decimals 2 gives " 03.14".
            s = string.Format("{0}{1}", value >= 0 ? " " : "-", s.PadLeft(decimals == 0 ? databits : databits + 1, '0'));
            return s;
        }

        public static string Format(double value, int databits, int decimals)
        {
            return FormatEx(value, databits, decimals, '-');
        }

        /// <summary>
        /// Rounding happens before the NaN and infinity check. There is no width limit here, unlike
        /// the databits overload.
        /// </summary>
        public static string Format(double value, int decimals)
        {
            value = Math.Round(value, decimals);
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return "------";
            }

            string s = string.Format("{0:F" + decimals + "}", value);
            return s;
        }

        /// <summary>
        /// This counts decimal digits: 0 to 9 give 1, 10 gives 2, and 12345 gives 5. Any negative
        /// input returns 1 at once because it is already below 10. Values of 19 or more digits,
        /// 10^18 and above, exhaust the 18 passes and return 0.
        /// </summary>
        public static int Integerbits(long value)
        {
            int i;
            long target = value;
            for (i = 0; i < 18; i++)
            {
                if (target < 10)
                {
                    return i + 1;
                }
                target /= 10;
            }

            return 0;
        }

        /// <summary>
        /// The checks use exact type equality, so a subclass of these parameter types does not
        /// match. TypeCode.UInt32 matches both UInt32Param and EnumeratorParam.
        /// </summary>
        public static bool IsEqual(Type paramType, TypeCode code)
        {
            if (paramType == typeof(BooleanParam) && code == TypeCode.Boolean)
                return true;
            else if (paramType == typeof(Int8Param) && code == TypeCode.SByte)
                return true;
            else if (paramType == typeof(Int16Param) && code == TypeCode.Int16)
                return true;
            else if (paramType == typeof(Int32Param) && code == TypeCode.Int32)
                return true;
            else if (paramType == typeof(UInt8Param) && code == TypeCode.Byte)
                return true;
            else if (paramType == typeof(UInt16Param) && code == TypeCode.UInt16)
                return true;
            else if (paramType == typeof(UInt32Param) && code == TypeCode.UInt32)
                return true;
            else if (paramType == typeof(StringParam) && code == TypeCode.String)
                return true;
            else if (paramType == typeof(FloatParam) && code == TypeCode.Single)
                return true;
            else if (paramType == typeof(EnumeratorParam) && code == TypeCode.UInt32)
                return true;

            return false;
        }
        #endregion
    }
}
