/*
 * Represents errors of this bus layer as objects that carry an error code, a message and an
 * optional addressing. PAError offers shared predefined instances. Its helpers treat both null and
 * the None code as success. PAResponseError takes a packed 32-bit code returned by the bus board
 * and turns it into readable text, starting from the "Error_PAResponse" prefix it inherits.
 * PAErrorReceivedEventArgs wraps any such error so it can be raised through an event.
 */
using System;
using System.Text;
using BradaTia.FieldBus.Profibus.Devices.Params;

namespace BradaTia.FieldBus.Profibus
{
    #region class PAError
    /// <summary>
    /// Base error type; its constructor is internal, so only this assembly creates instances, and
    /// the predefined statics below are the common ones.
    /// </summary>
    public class PAError
    {
        private PAErrorCode errorCode;
        public PAErrorCode ErrorCode
        {
            get { return errorCode; }
        }
        /// <summary>
        /// The stored text always gets the "Error_" prefix. NoError stores null, so its Message is
        /// just "Error_". GetMessage is the helper that yields an empty string for success.
        /// </summary>
        public virtual string Message
        {
            get { return "Error_" + message; }
            set { message = value; }
        }

        /// <summary>
        /// Holds the addressing passed to the constructor; every predefined instance below passes
        /// null here.
        /// </summary>
        internal BradaTia.FieldBus.Profibus.Devices.Addressing Addressing
        {
            get { return addressing; }
        }

        private string message = null;
        private BradaTia.FieldBus.Profibus.Devices.Addressing addressing = null;
        internal PAError(PAErrorCode errCode, string msg, BradaTia.FieldBus.Profibus.Devices.Addressing addressing)
        {
            this.errorCode = errCode;
            this.message = msg;
            this.addressing = addressing;
        }
        #region ErrorDefine

        /// <summary>
        /// These shared instances are handed out by reference, and each one has null addressing;
        /// only NoError has the None code.
        /// </summary>
        public static readonly PAError NoError = 
            new PAError(PAErrorCode.None, 
                        (string)null, 
                        null);
        public static readonly PAError DatalinkNotReadyError =
            new PAError(PAErrorCode.DatalinkNotReady,
                        "NoDatalink",
                        null);
        public static readonly PAError NoResponseError = 
            new PAError(PAErrorCode.NoResponse, 
                        "NoResponse",
                        null);
        public static readonly PAError NotRequestError =
            new PAError(PAErrorCode.NotRequest,
                        "NotRequest",
                        null);
        public static readonly PAError CommandParseError = 
            new PAError(PAErrorCode.CommandParse, 
                        "Command_Parsed_Error", 
                        null);
        public static readonly PAError ParamParseError = 
            new PAError(PAErrorCode.ParamParse, 
                        "Param_Parsed_Error",
                        null);
        public static readonly PAError ArgumentNullError = 
            new PAError(PAErrorCode.ArgumentNull, 
                        "ArgumentIsNull",
                        null);
        public static readonly PAError DDError = 
            new PAError(PAErrorCode.DDParseError, 
                        "DD_Parsed_Error.",
                        null);
        public static readonly PAError UnDefinedError =
            new PAError(PAErrorCode.UnDefined,
                        "Undefined",
                        null);
        #endregion

        /// <summary>
        /// Depends only on ErrorCode; the message text plays no part, so a PAResponseError always
        /// reports false here.
        /// </summary>
        public bool IsNoError
        {
            get
            {
                if (ErrorCode == PAErrorCode.None) return true;
                else return false;
            }
        }

        /// <summary>
        /// Treats a null error the same as success, so a method may return either null or NoError
        /// when nothing went wrong.
        /// </summary>
        public static bool IsNullOrNoError(PAError error)
        {
            if (error == null) return true;
            else if (error.IsNoError) return true;
            else return false;
        }

        /// <summary>
        /// Returns an empty string for null or success. Otherwise it returns the virtual Message,
        /// so a PAResponseError yields its decoded text here.
        /// </summary>
        public static string GetMessage(PAError error)
        {
            if (IsNullOrNoError(error)) return string.Empty;
            else return error.Message;
        }
    }
    #endregion
    /// <summary>
    /// PA错误
    /// 1 PA总线面板返回的错误
    /// 2 错误范围在这之后
    /// </summary>
    #region class PAResponseError
    public class PAResponseError: PAError
    {
        #region 辅助变量、函数、属性
        /// <summary>
        /// Packed response code: bits 16–23 select the decode family, bits 8–15 the class and bits
        /// 0–7 the code. The value 0 means no code was supplied.
        /// </summary>
        private uint responseErrorCode = NonePAResponseError;
        private const uint NonePAResponseError = 0;

        private uint ResponseErrorCode
        {
            get { return responseErrorCode; }
        }

        /// <summary>
        /// Each of these three getters shifts right and then truncates to a byte; for example,
        /// 0x010203 gives decode 1, class 2 and code 3.
        /// </summary>
        private byte ErrorDecodeOfResponseError
        {
            get { return (byte)(responseErrorCode >> 16); }
        }

        private byte ErrorClassOfResponseError
        {
            get { return (byte)(responseErrorCode >> 8); }
        }

        private byte ErrorCodeOfResponseError
        {
            get { return (byte)(responseErrorCode); }
        }
        #endregion

        /// <summary>
        /// Builds the text as base prefix plus family, then name. For example, 0x010203 gives
        /// decode 1 (bus board), class 2 (App) and code 3, so the result is
        /// "Error_PAResponse_BusBoard_App_ResourceUnavailable".
        /// </summary>
        public override string Message
        {
            get
            {
                StringBuilder sb = new StringBuilder(base.Message);
                // The length is taken after the base prefix, so a later comparison shows whether
                // any branch appended text.
                int len = sb.Length;
                // A zero code yields an empty message, even though IsNoError is false for this
                // type.
                if (this.ResponseErrorCode == NonePAResponseError) return string.Empty;
                else
                {
                    // Decode family 1: the class byte picks Uart, App or Comm, and the code byte
                    // picks the name. An unknown code inside a known class appends "Undefined".
                    if (ErrorDecodeOfResponseError == 1)
                    {
                        if (ErrorClassOfResponseError == 1)
                        {
                            sb.Append("_BusBoard_Uart_");
                            switch (ErrorCodeOfResponseError)
                            {
                                case 1: sb.Append("Unavailable"); break;
                                case 2: sb.Append("CRCError"); break;
                                case 3: sb.Append("OverBuffer"); break;
                                case 11: sb.Append("NotSupport"); break;
                                case 12: sb.Append("ParamUnavailable"); break;
                                default: sb.Append("Undefined"); break;
                            }
                        }
                        else if (ErrorClassOfResponseError == 2)
                        {
                            sb.Append("_BusBoard_App_");
                            switch (ErrorCodeOfResponseError)
                            {
                                case 1: sb.Append("NoMemory"); break;
                                case 2: sb.Append("ResourceBusy"); break;
                                case 3: sb.Append("ResourceUnavailable"); break;
                                case 4: sb.Append("InvalidIndex"); break;
                                case 5: sb.Append("NoConfig"); break;
                                case 6: sb.Append("AccessDenied"); break;
                                case 7: sb.Append("InvalidParameter"); break;
                                case 8: sb.Append("AddressNotExist"); break;
                                case 9: sb.Append("FeatureNotSupport"); break;
                                case 10: sb.Append("Slave_NotFound"); break;
                                case 11: sb.Append("Slave_OverMany"); break;
                                case 12: sb.Append("Slave_NoAck"); break;
                                case 13: sb.Append("TimeOut"); break;
                                case 14: sb.Append("State_Conflict"); break;
                                default: sb.Append("Undefined"); break;
                            }
                        }
                        else if (ErrorClassOfResponseError == 3)
                        {
                            sb.Append("_BusBoard_Comm_");
                            switch (ErrorCodeOfResponseError)
                            {
                                case 1: sb.Append("SapLost"); break;
                                case 2: sb.Append("DiagFail"); break;
                                case 3: sb.Append("C2Initfail"); break;
                                case 4: sb.Append("ReadReq"); break;
                                case 5: sb.Append("ReadPoll"); break;
                                case 6: sb.Append("WriteReq"); break;
                                case 7: sb.Append("WritePoll"); break;
                                case 8: sb.Append("AddressReq"); break;
                                default: sb.Append("Undefined"); break;
                            }
                        }
                    }
                    else if (ErrorDecodeOfResponseError == 0x80)
                    {
                        // Decode family 0x80 ignores the code byte. The class byte's high nibble
                        // (10, 11 or 12) picks App, Access or Res, and its low nibble picks the
                        // name. For example, 0x80B000 has class 0xB0, which gives high 11 and low
                        // 0, producing "_DPV1_Access_InvalidIndex".
                        if (ErrorClassOfResponseError >> 4 == 10)
                        {
                            sb.Append("_DPV1_App_");
                            switch (ErrorClassOfResponseError & 0x0F)
                            {
                                case 0: sb.Append("ReadError"); break;
                                case 1: sb.Append("WriteError"); break;
                                case 2: sb.Append("ModuleFail"); break;
                                case 8: sb.Append("VersionConflict"); break;
                                case 9: sb.Append("FeatureNotsupported"); break;
                                default: sb.Append("Undefined"); break;
                            }
                        }
                        else if (ErrorClassOfResponseError >> 4 == 11)
                        {
                            sb.Append("_DPV1_Access_");
                            switch (ErrorClassOfResponseError & 0x0F)
                            {
                                case 0: sb.Append("InvalidIndex"); break;
                                case 1: sb.Append("WriteLengthError"); break;
                                case 2: sb.Append("InvalidSlot"); break;
                                case 3: sb.Append("TypeConflict"); break;
                                case 4: sb.Append("InvalidArea"); break;
                                case 5: sb.Append("StateConflict"); break;
                                case 6: sb.Append("AccessDenied"); break;
                                case 7: sb.Append("InvalidRange"); break;
                                case 8: sb.Append("InvalidParameter"); break;
                                case 9: sb.Append("InvalidType"); break;
                                default: sb.Append("Undefined"); break;
                            }
                        }
                        else if (ErrorClassOfResponseError >> 4 == 12)
                        {
                            sb.Append("_DPV1_Res_");
                            switch (ErrorClassOfResponseError & 0x0F)
                            {
                                case 0: sb.Append("ReadConstrainConflict"); break;
                                case 1: sb.Append("WriteConstrainConflict"); break;
                                case 2: sb.Append("ResourceBusy"); break;
                                case 4: sb.Append("ResourceUnavailable"); break;
                                default: sb.Append("Undefined"); break;
                            }
                        }
                    }

                    // This is reached when the decode or the class matched no branch. For example,
                    // 0x020000 becomes "Error_PAResponse_Undefined".
                    if (sb.Length == len)
                        sb.Append("_Undefined");

                    return sb.ToString();
                }
            }
        }
        /// <summary>
        /// Every instance has ErrorCode PAResponse and base text "PAResponse"; only the packed code
        /// varies.
        /// </summary>
        public PAResponseError(uint resErrorCode)
            : base(PAErrorCode.PAResponse, "PAResponse", null)
        {
            responseErrorCode = resErrorCode;
        }
    }
    #endregion

    /// <summary>
    /// Event payload carrying the error it was built with, which may be null.
    /// </summary>
    public class PAErrorReceivedEventArgs : EventArgs
    {
        private readonly PAError _Error = null;
        public PAError Error
        {
            get { return _Error; }
        }

        public PAErrorReceivedEventArgs(PAError err)
        {
            this._Error = err;
        }
    }
}
