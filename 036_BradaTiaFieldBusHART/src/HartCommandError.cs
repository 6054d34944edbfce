namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// The device answered with a non-zero response code (status byte 0, bit 7 clear), e.g. 32
    /// busy or 64 command not implemented.
    /// </summary>
    public class HartCommandError : HartError
    {
        public HartCommandError(byte command, byte responseCode)
            : base(HartErrorCode.CommandError, string.Format("Command {0}: response code {1}", command, responseCode))
        {
        }
    }
}
