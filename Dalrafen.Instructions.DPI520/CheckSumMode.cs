/*
 * Chooses whether DPI520 replies carry a checksum; anything but None adds one.
 */
namespace Dalrafen.Instructions.DPI520
{
    public enum CheckSumMode
    {
        None,
        Auto,
        Always
    }
}
