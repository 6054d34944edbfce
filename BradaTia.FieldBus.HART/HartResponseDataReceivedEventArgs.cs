/*
 * Wraps a HartResponseData in an EventArgs so event handlers receive a command and its bytes; the
 * reference is fixed at construction.
 */
using Sys = System;

namespace BradaTia.FieldBus.HART
{

    public class HartResponseDataReceivedEventArgs : Sys.EventArgs
    {
        private readonly HartResponseData _ResponseData;
        public HartResponseData ResponseData
        {
            get { return _ResponseData; }
        }

        public HartResponseDataReceivedEventArgs(HartResponseData resData)
        {
            _ResponseData = resData;
        }
    }

}
