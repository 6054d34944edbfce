/*
 * Wraps a block element of the device XML, reads its name, type and number attributes, and builds
 * a Block from them. Parse calls the public Block constructor that takes String, BlockType and
 * Byte through reflection. A missing name, a bad type or any other failure makes Parse return
 * null. The Type property itself throws PADDException when it is read directly.
 */
using System;
using System.Xml;
using System.Reflection;

using BradaTia.FieldBus.Profibus.Exceptions;
using BradaTia.FieldBus.Profibus.Devices;

namespace BradaTia.FieldBus.Profibus.Xml
{
    internal class XmlBlock
    {
        private XmlNode node = null;
        public XmlNode Node
        {
            get { return node; }
        }

        public XmlBlock(XmlNode node)
        {
            this.node = node;
        }

        public String Name
        {
            get
            {
                // Name is the only attribute Parse requires; without it, no Block is built.
                XmlAttribute nameAttr = node.Attributes["name"];
                if (nameAttr != null)
                    return nameAttr.Value;
                else
                    return null;
            }
        }

        public BlockType Type
        {
            get 
            {
                XmlAttribute typeAttr = node.Attributes["type"];
                if (typeAttr != null)
                {
                    try
                    {
                        // Case-insensitive; numeric text such as "2" is accepted too, because
                        // Enum.Parse reads numbers.
                        BlockType type = (BlockType)Enum.Parse(typeof(BlockType), typeAttr.Value, true);
                        return type;
                    }
                    catch (Exception exp)
                    {
                        throw new PADDException("BLOCK type is not correct!", exp);
                    }
                }
                else
                    throw new PADDException("BLOCK type is null!");
            }
        }

        public byte Number
        {
            get
            {
                XmlAttribute instanceAttr = node.Attributes["number"];
                if (instanceAttr != null && instanceAttr.Value != null)
                {
                    try
                    {
                        // Missing, non-numeric or out-of-range text, such as "300", falls back to
                        // 1.
                        byte instance = Byte.Parse(instanceAttr.Value);
                        return instance;
                    }
                    catch
                    {
                        return 0x01;
                    }
                }
                else return 0x01;
            }
        }

        public static Block Parse(XmlBlock xmlBlock)
        {
            if (xmlBlock == null)
                return null;

            String name = xmlBlock.Name;
            if (name == null)
                return null;
           
            try
            {
                // A PADDException thrown by Type is caught below, so Parse turns it into null.
                BlockType blockType = xmlBlock.Type;
                Type[] types ={ typeof(String), typeof(BlockType), typeof(Byte) };
                // If Block has no public constructor with exactly these parameter types, Parse
                // returns null.
                ConstructorInfo paramInfo = typeof(Block).GetConstructor(BindingFlags.Public | BindingFlags.Instance, null, types, null);
                if (paramInfo != null)
                {
                    Block block = paramInfo.Invoke(new object[] { name, blockType, xmlBlock.Number }) as Block;
                    return block;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
