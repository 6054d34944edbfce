namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// The device received the request garbled: status byte 0 has bit 7 set and its other bits
    /// tell what went wrong (0x40 vertical parity, 0x20 overrun, 0x10 framing, 0x08 longitudinal
    /// parity, 0x02 buffer overflow).
    /// </summary>
    public class HartCommunicationError : HartError
    {
        public HartCommunicationError(byte command, byte commErrorFlags)
            : base(HartErrorCode.CommunicationError, string.Format("Command {0}: communication error 0x{1:X2}", command, commErrorFlags))
        {
        }
    }
}
