/*
 * Block kinds; XmlBlock parses them case-insensitively from a block's type attribute.
 */
namespace BradaTia.FieldBus.Profibus.Devices
{
    public enum BlockType
    {
        Physical = 1,
        Function = 2,
        Transducer = 3
    }
}
