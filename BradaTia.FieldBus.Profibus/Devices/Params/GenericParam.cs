using System;

namespace BradaTia.FieldBus.Profibus.Devices.Params
{
    /// <summary>
    /// A parameter holding one value of type T; the typed parameters encode and decode it.
    /// </summary>
    public abstract class GenericParam<T> : Param
    {
        protected T value;

        protected GenericParam(string name, string label, ushort size, StoreClass storeage, bool isCanWrite, Addressing address)
            : base(name, label, size, storeage, isCanWrite, address)
        {
        }

        public T Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public override object GetValue()
        {
            return value;
        }

        /// <summary>
        /// Equal to a value of the same type that equals this value.
        /// </summary>
        public override bool Equals(object valObj)
        {
            return object.Equals(value, valObj);
        }
    }
}
