using System.Collections.Generic;

namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// The outcome of one HART exchange. Null and NoError both mean success.
    /// </summary>
    public class HartError
    {
        public static readonly HartError NoError = new HartError(HartErrorCode.NoError, "No error");

        public static readonly HartError DatalinkNotReadyError = new HartError(HartErrorCode.DatalinkNotReady, "The HART data link is not open");

        private readonly HartErrorCode errorCode;
        private readonly string message;

        protected HartError(HartErrorCode errorCode, string message)
        {
            this.errorCode = errorCode;
            this.message = message;
        }

        public string Message
        {
            get { return message; }
        }

        public HartErrorCode ErrorCode
        {
            get { return errorCode; }
        }

        /// <summary>
        /// A warning of the device: the command was carried out.
        /// </summary>
        public virtual bool IsWarning
        {
            get { return false; }
        }

        /// <summary>
        /// Key: the name of the error, which the program's string table may translate (with a
        /// prefix of its own); Value: the message. Null counts as NoError.
        /// </summary>
        public static KeyValuePair<string, string> GetErrorMessage(HartError error)
        {
            if (error == null) error = NoError;
            return new KeyValuePair<string, string>(error.errorCode.ToString(), error.message);
        }

        public static bool IsNullOrNoError(HartError error)
        {
            return error == null || error.errorCode == HartErrorCode.NoError;
        }

        public static HartError NoResponseError(byte command)
        {
            return new HartError(HartErrorCode.NoResponse, string.Format("Command {0}: no response", command));
        }

        public static HartError FrameParseError(byte command)
        {
            return new HartError(HartErrorCode.FrameParse, string.Format("Command {0}: the reply is no valid frame", command));
        }

        public static HartError NoBurstFrameError()
        {
            return new HartError(HartErrorCode.NoBurstFrame, "No burst frame");
        }

        public static HartError UnexpectedDeviceError(byte command)
        {
            return new HartError(HartErrorCode.UnexpectedDevice, string.Format("Command {0}: unknown device", command));
        }

        public static HartError CommandParseError(byte command)
        {
            return new HartError(HartErrorCode.CommandParse, string.Format("Command {0}: the reply data cannot be read", command));
        }
    }
}
