/*
 * Holds a PA block's name, type and number, all fixed by the constructor, and finds a block in a
 * list by name. Dispose clears only the name.
 */
using System;
using System.Collections.Generic;

namespace BradaTia.FieldBus.Profibus.Devices
{
    /// <summary>
    /// Profibus PA设备的块。
    /// </summary>
    public class Block : IDisposable
    {
        private String name;

        /// <summary>
        /// 获取块的名称。
        /// </summary>
        public String Name
        {
            get { return this.name; }
        }

        private BlockType type;

        /// <summary>
        /// 获取块的类型。
        /// </summary>
        public BlockType Type
        {
            get { return this.type; }
        }

        private Byte number;

        /// <summary>
        /// 获取块 ID 。
        /// </summary>
        public Byte Number
        {
            get { return this.number; }
        }

        /// <summary>
        /// 初始化 <see cref="BradaTia.FieldBus.Profibus.Devices.Block" /> 类的新实例。
        /// </summary>
        /// <param name="name">块的名称。</param>
        /// <param name="type">块的类型。</param>
        /// <param name="number">块 ID 。</param>
        public Block(String name, BlockType type, Byte number)
        {
            this.name = name;
            this.type = type;
            this.number = number;
        }

        #region 通用设备实现
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        ~Block()
        {
            this.Dispose(false);
        }

        private bool isDisposed = false;
        /// <summary>
        /// Dispose(true) nulls only the name, so type and number stay readable.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed)
                return;

            if (disposing)
            {
                this.name = null;
            }

            isDisposed = true;
        }
        #endregion

        /// <summary>
        /// Returns the first block whose name matches blockName under ordinal, case-insensitive
        /// comparison. It returns null for a null list, a null or empty name, or no match. A
        /// disposed block has a null name and never matches. For example, with blocks "AI" and
        /// "TB", Find(list, "tb") returns the second.
        /// </summary>
        static public Block Find(List<Block> blockList, String blockName)
        {
            if (blockList == null || String.IsNullOrEmpty(blockName))
                return null;

            foreach (Block block in blockList)
            {
                if (String.Equals(block.name, blockName, StringComparison.OrdinalIgnoreCase))
                    return block;
            }

            return null;
        }
    }
}
