/*
 * Addressing modes for parameters, stored as one byte; Property is 0x10.
 */
namespace BradaTia.FieldBus.Profibus.Devices
{
    public enum AddressingType : byte
    {
        Absolute,
        Relative,
        Property = 0x10
    }
}
