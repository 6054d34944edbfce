/*
 * Passes a HartError to event handlers; it is set once at construction and never replaced.
 */
namespace BradaTia.FieldBus.HART {

    public class HartErrorReceivedEventArgs : System.EventArgs {
        private readonly HartError _Error = null;
        public HartError Error { get { return _Error; } }

        public HartErrorReceivedEventArgs(HartError err) {
            _Error = err;
        }
    }
}
