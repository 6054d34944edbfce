/*
 * Addresses a parameter by slot and index and writes that address as four big-endian bytes. The
 * base class supplies the array and its first byte. This class sets byte 1 to zero, byte 2 to the
 * slot and byte 3 to the index, so slot 3 with index 20 fills bytes 1 to 3 with 0, 3 and 20.
 */
using System;
using System.Linq;

namespace BradaTia.FieldBus.Profibus.Devices
{
    internal class AbsAddressing : Addressing
    {
        private Byte slot;

        public Byte Slot
        {
            get { return slot; }
        }

        private Byte index;

        public Byte Index
        {
            get { return index; }
        }

        public AbsAddressing(Byte slot, Byte index)
            : base(AddressingType.Absolute)
        {
            this.slot = slot;
            this.index = index;
        }

        public override byte[] ToBigEndianBytes()
        {
            Byte[] bytes = base.ToBigEndianBytes();
            bytes[1] = 0;
            bytes[2] = this.Slot;
            bytes[3] = this.Index;
            return bytes;
        }

        /// <summary>
        /// The two are equal when they are the same reference, or when the base comparison passes
        /// and the other is an AbsAddressing with the same slot and index.
        /// </summary>
        public override bool Equals(Addressing addressing)
        {
            if (this == addressing) return true;
            if (!base.Equals(addressing)) return false;

            AbsAddressing absAddressing = addressing as AbsAddressing;
            if (absAddressing == null) return false;

            if (Slot == absAddressing.Slot
                && Index == absAddressing.Index)
                return true;

            return false;
        }

        /// <summary>
        /// 判定是否相等
        /// </summary>
        /// <param name="slot"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public Boolean Equals(Byte slot, Byte index)
        {
            if (this.slot == slot
                && this.index == index)
                return true;

            return false;
        }
    }
}
