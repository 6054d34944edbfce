/*
 * Addresses a parameter by block and index and writes that address as four big-endian bytes. The
 * base class supplies the array and its first byte. Bytes 1 to 3 take the block's type, the
 * block's number and the index.
 */
using System;
using System.Linq;

namespace BradaTia.FieldBus.Profibus.Devices
{
    internal class RelAddressing : Addressing
    {
        private Block block = null;

        public Block Block
        {
            get { return block; }
        }

        private Byte index;

        public Byte Index
        {
            get { return index; }
        }

        public RelAddressing(Block blk, Byte idx)
            : base(AddressingType.Relative)
        {
            this.block = blk;
            this.index = idx;
        }

        public override byte[] ToBigEndianBytes()
        {
            Byte[] bytes = base.ToBigEndianBytes();
            // Block must be set here; a null block makes this line throw.
            bytes[1] = (Byte)this.Block.Type;
            bytes[2] = this.Block.Number;
            bytes[3] = this.Index;
            return bytes;
        }

        public override bool Equals(Addressing addressing)
        {
            // Apart from the same-reference case, equality needs the base comparison to pass, both
            // blocks to be present with the same type and number, and the same index. Two
            // addressings with null blocks are therefore unequal.
            if (this == addressing) return true;
            if (!base.Equals(addressing)) return false;

            RelAddressing relAddressing = (RelAddressing)addressing;
            if (this.block != null
                && relAddressing.block != null
                && this.block.Type == relAddressing.block.Type
                && this.block.Number == relAddressing.block.Number
                && this.Index == relAddressing.Index)
                return true;

            return false;
        }

        /// <summary>
        /// 判定是否相等
        /// </summary>
        /// <param name="blockType"></param>
        /// <param name="blockNumber"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public Boolean Equals(BlockType blockType, Byte blockNumber, Byte index)
        {
            // A missing block never matches.
            if (this.block == null) return false;

            if (this.block.Type == blockType
                && this.block.Number == blockNumber
                && this.index == index)
                return true;

            return false;
        }
    }
}
