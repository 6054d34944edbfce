namespace BradaTia.FieldBus.Profibus.Commands
{
    /// <summary>
    /// Command 0x0A01 selects the slave at an address: the reads, writes and address changes that
    /// follow act on it. One shared instance serves every request.
    /// </summary>
    class ConnectPACommand : PACommand
    {
        private static ConnectPACommand entity = null;

        private ConnectPACommand()
            : base(0x0A01, null, null)
        {
        }

        public static ConnectPACommand GetInstance(byte address)
        {
            if (entity == null)
            {
                entity = new ConnectPACommand();
            }

            entity.ReqData = new byte[] { address };
            return entity;
        }

        /// <summary>
        /// Any answer under the command's code means the slave is selected.
        /// </summary>
        public override PAError Parse(byte[] resDatas, int startIndex, int length)
        {
            if (this.ReqData == null)
                return PAError.NotRequestError;

            return PAError.NoError;
        }
    }
}
