namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// The device answered with a non-zero response code (status byte 0, bit 7 clear), e.g. 32
    /// busy or 64 command not implemented.
    /// </summary>
    public class HartCommandError : HartError
    {
        private readonly byte responseCode;

        public HartCommandError(byte command, byte responseCode)
            : base(CodeOf(responseCode), string.Format("Command {0}: response code {1}", command, responseCode))
        {
            this.responseCode = responseCode;
        }

        private static HartErrorCode CodeOf(byte responseCode)
        {
            if (responseCode == 32) return HartErrorCode.DeviceBusy;
            if (responseCode == 64) return HartErrorCode.NoDevice_Or_InValidCmd;
            return HartErrorCode.CommandError;
        }

        /// <summary>
        /// The warning response codes of HART: 8, 14, 24 to 27, 30, 31 and 96 to 127.
        /// </summary>
        public override bool IsWarning
        {
            get
            {
                return responseCode == 8 || responseCode == 14 || (responseCode >= 24 && responseCode <= 27)
                    || responseCode == 30 || responseCode == 31 || (responseCode >= 96 && responseCode <= 127);
            }
        }
    }
}
