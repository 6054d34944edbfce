/*
 * Groups child parameters into one record whose wire image is the children's images laid end to
 * end in list order. Status and UnitParam set on the struct are pushed to every child. A received
 * record is split by each child's Size through SetValue. Text output joins the children's strings
 * with Delimiter. SetValue(object) always returns false, and Equals always returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BradaTia.FieldBus.Profibus.Devices.Params
{
    public class StructParam : Param
    {
        public override ParamTypeCode GetParamTypeCode()
        {
            return ParamTypeCode.Struct;
        }

        private Boolean isDisposed = false;

        protected override void Dispose(Boolean disposing)
        {
            if (isDisposed) return;
            try
            {
                if (disposing)
                {
                    if (this.value != null)
                    {
                        this.value.Clear();
                        this.value = null;
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// The list order is the byte order of the record, and the offsets in SetValue and
        /// ToBigEndianBytes follow it.
        /// </summary>
        private List<Param> value = new List<Param>();
        /// <summary>
        /// 参数列表
        /// </summary>
        public List<Param> Value
        {
            get { return this.value; }
            internal set
            {
                this.value = value;
                // A nonzero Size given at construction is kept. Only a struct built with size 0
                // takes the children's total, so children of 4, 2 and 1 bytes give 7. Size is
                // UInt16, so a total above 65535 wraps.
                if (this.Size == 0)
                {
                    UInt16 totalSize = 0;
                    foreach (Param rParam in this.value)
                    {
                        totalSize += rParam.Size;
                    }
                    this.size = totalSize;
                }
            }
        }

        /// <summary>
        /// 添加一个子数据对象
        /// </summary>
        /// <param name="param"></param>
        public void AddChildParam(Param param)
        {
            // Null children are skipped. Size grows by each child's Size even when the struct was
            // built with a nonzero size, so that starting size stays in the total.
            if (param == null) return;

            // 将参数添加到列表
            this.value.Add(param);

            // 累计参数类总长度
            this.size += param.Size;
        }

        public Boolean Contains(Param param)
        {
            if (this.value == null) return false;
            foreach (Param p in this.value)
            {
                // Children are matched by reference, not by value.
                if (p == param) return true;
            }
            return false;
        }

        private String delimiter = ", ";

        public String Delimiter
        {
            get { return delimiter; }
            set { delimiter = value; }
        }

        /// <summary>
        /// 创建只读参数类型
        /// </summary>
        /// <param name="name">参数名</param>
        /// <param name="size">数据长度</param>
        /// <param name="storeage">存储类方式</param>
        /// <param name="address">寻址方式</param>
        public StructParam(String name, String label, UInt16 size, StoreClass storeage,Boolean isCanWrite, Addressing address)
            : base(name, label, size, storeage, isCanWrite, address)
        {
        }

        public override Param Clone()
        {
            // Starting at size 0 lets AddChildParam rebuild Size from the cloned children alone.
            StructParam entity = new StructParam(Name, Label, (UInt16)0, Storeage, IsCanWrite, Address);
            foreach (Param rParam in Value)
            {
                Param rCloned = rParam.Clone();
                entity.AddChildParam(rCloned);
            }
            return entity;
        }

        public override Param UnitParam
        {
            set
            {
                base.UnitParam = value;
                if (this.value.Count > 0)
                {
                    foreach (Param rParam in this.value)
                    {
                        rParam.UnitParam = value;
                    }
                }
            }
        }

        public override ParamStatus Status
        {
            set
            {
                base.Status = value;
                // Every child gets the same status, so marking a struct Good after a write marks
                // all its members Good.
                foreach (Param rParam in this.value)
                {
                    rParam.Status = value;
                }
            }
        }

        /// <summary>
        /// Each child's image is padded with zeros up to that child's Size; a null image counts as empty.
        /// </summary>
        public override byte[] ToBigEndianBytes()
        {
            // No child is null, so none is replaced.
            return ToBigEndianBytes(null, null);
        }

        /// <summary>
        /// Builds the struct image with one child's bytes replaced. The replacement's length is not
        /// checked against that child's Size, so later members shift if the lengths differ. A null
        /// replacement drops that child entirely. The other children are padded as in
        /// ToBigEndianBytes().
        /// </summary>
        public byte[] ToBigEndianBytes(Param childParam, Byte[] childParamData)
        {
            List<Byte> bytesList = new List<byte>();
            foreach (Param param in this.value)
            {
                if (param == childParam)
                {
                    if (childParamData != null)
                        bytesList.AddRange(childParamData);
                    continue;
                }

                // A child image longer than that child's Size is not cut, so the later members
                // shift.
                Byte[] bytes = param.ToBigEndianBytes() ?? new Byte[0];
                bytesList.AddRange(bytes);
                for (Int32 i = bytes.Length; i < param.Size; i++)
                    bytesList.Add(0);
            }

            return bytesList.ToArray();
        }

        /// <summary>
        /// Only a whole image (the structure editor's bytes) is a value, anything else gives
        /// null; the Parse overloads below always return null.
        /// </summary>
        public override byte[] ToBigEndianBytes(object value)
        {
            return value as byte[];
        }

        public override object Parse(byte[] bigEndianBytes, int startIndex)
        {
            return null;
        }

        public override object Parse(String str)
        {
            return null;
        }

        // 按指定数据修改对象的状态
        public override bool SetValue(byte[] bigEndianBytes, int startIndex)
        {
            if (bigEndianBytes == null) return false;

            // 数据长度不足，无法修改
            if (bigEndianBytes.Length < (startIndex + this.Size)) return false;

            // The whole record must be present before any child is touched. Children then read
            // consecutively: with children of 4 and 2 bytes and startIndex 10, they read at 10 and
            // 14.
            Int32 offset = 0;
            foreach (Param param in this.value)
            {
                Boolean result = param.SetValue(bigEndianBytes, startIndex + offset);
                // A failing child stops the loop, but the earlier children keep the values already
                // set.
                if (result == false) return false;

                offset += param.Size;
            }
            return true;
        }

        public override bool SetValue(object valObj)
        {
            return false;
        }

        public override Object GetValue()
        {
            // This returns the live list, so changes a caller makes to it change the struct
            // without updating Size.
            return this.Value;
        }

        public override Boolean Equals(Object valObj)
        {
            return false;
        }

        public override String ToString()
        {
            StringBuilder builder = new StringBuilder();
            foreach (Param param in this.value)
            {
                // The delimiter is added only once the builder holds text, so empty strings at the
                // start produce no delimiter: children giving "" and "5" yield "5".
                if (builder.Length > 0)
                    builder.Append(this.delimiter);
                builder.Append(param.ToString());
            }
            return builder.ToString();
        }

        public override string ToString(string format)
        {
            StringBuilder builder = new StringBuilder();
            foreach (Param param in this.value)
            {
                if (builder.Length > 0)
                    builder.Append(this.delimiter);
                builder.Append(param.ToString(format));
            }
            return builder.ToString();
        }

        public override String ToString(String format, IFormatProvider provider)
        {
            StringBuilder builder = new StringBuilder();
            foreach (Param param in this.value)
            {
                if (builder.Length > 0)
                    builder.Append(this.delimiter);
                builder.Append(param.ToString(format, provider));
            }
            return builder.ToString();
        }
    }
}
