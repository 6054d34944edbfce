/*
 * Defines the abstract base for bus requests. It holds a function code, the request bytes and a
 * sender, all fixed at construction. Subclasses implement Parse to read a response.
 */
using BradaTia.FieldBus.Profibus.Devices;

namespace BradaTia.FieldBus.Profibus.Commands
{
    abstract class PACommand
    {
        private ushort funCode;
        private object sender;

        /// <summary>
        /// Reads length bytes of resDatas starting at startIndex and reports the outcome as a
        /// PAError.
        /// </summary>
        public abstract PAError Parse(byte[] resDatas, int startIndex, int length);

        #region property
        public ushort FunCode
        {
            get { return funCode; }
        }

        public byte[] ReqData
        {
            get { return reqData; }
            protected set { reqData = value; }
        }

        public object Sender
        {
            get { return sender; }
            protected set { sender = value; }
        }
        #endregion

        private byte[] reqData = null;

        public PACommand(ushort funCode, byte[] datas, object sender)
        {
            this.funCode = funCode;
            this.reqData = datas;
            this.sender = sender;
        }
    }
}
