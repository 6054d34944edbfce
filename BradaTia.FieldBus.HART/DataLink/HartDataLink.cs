using System;

namespace BradaTia.FieldBus.HART.DataLink
{
    /// <summary>
    /// The link that carries HART frames to the field devices. SendFrame does one request and
    /// reply exchange and gives the reply bytes to OnDataReceived, which parses them and hands the
    /// reply to the Hart that owns the link; its result is the result of the exchange.
    /// </summary>
    public abstract class HartDataLink : IDisposable
    {
        private Hart hart = null;

        /// <summary>
        /// For links that Hart.GetInstance builds and then joins to itself.
        /// </summary>
        protected HartDataLink()
        {
        }

        protected HartDataLink(Hart hart)
        {
            this.hart = hart;
        }

        /// <summary>
        /// Set by Hart.GetInstance: the owner that the replies go to.
        /// </summary>
        internal Hart Hart
        {
            set { this.hart = value; }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                this.hart = null;
        }

        /// <summary>
        /// Opens the link; false when it cannot be opened.
        /// </summary>
        public abstract bool Initialize();

        public abstract HartError SendFrame(HartFrame frame, byte retries, int emptyCount);

        /// <summary>
        /// The same on one of several loops (channel 0, 1, ...), for links that have more.
        /// </summary>
        public abstract HartError SendFrame(HartFrame frame, ushort channel, byte retries, int emptyCount);

        public abstract HartError GetBurstFrame(HartFrame frame);

        /// <summary>
        /// The first valid reply to sentFrame in the buffer goes to the Hart. A buffer without one,
        /// or whose frame has no status bytes (a request, e.g. the link's own echo), gives
        /// FrameParseError.
        /// </summary>
        protected virtual HartError OnDataReceived(byte[] buffer, int start, int length, HartFrame sentFrame)
        {
            HartFrame rcvFrame = HartFrame.Parse(buffer, start, length, sentFrame);
            if (rcvFrame == null || rcvFrame.Status == null)
                return HartError.FrameParseError(sentFrame.Command);
            if (this.hart == null)
                return HartError.UnexpectedDeviceError(sentFrame.Command);

            return this.hart.DispatchFrame(rcvFrame, sentFrame);
        }
    }
}
