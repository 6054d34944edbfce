/*
 * Reads a single parameter value with command 0x0A0B. GetInstance builds the request from the
 * parameter's own read request and stores the parameter as Sender. Parse checks that the reply
 * repeats the first four request bytes, then passes the data from offset 4 to the parameter's
 * SetValue. The parameter's status becomes Good only when SetValue succeeds.
 */
using BradaTia.FieldBus.Profibus.Devices.Params;
namespace BradaTia.FieldBus.Profibus.Commands
{
    /// <summary>
    /// Command 0x0A0B reads one parameter; each request gets its own instance bound to that
    /// parameter.
    /// </summary>
    class ReadParamPACommand:PACommand
    {
        private ReadParamPACommand():base(0x0A0B,null,null)
        {

        }
        /// <summary>
        /// 获取读取设备参数的指定对象
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static ReadParamPACommand GetInstance(Param param)
        {
            if (param == null || param.Address == null) return null;
            // Only the length of the converted address is checked here; if the address does not
            // give exactly four bytes, no command is built.
            byte[] addBytes = param.Address.ToBigEndianBytes();
            if (addBytes == null || addBytes.Length != 4) return null;
            ReadParamPACommand command = new ReadParamPACommand();
            command.ReqData = param.GetReadRequest();
            command.Sender = param;
            return command;
        }
        public override PAError Parse(byte[] resDatas, int startIndex, int length)
        {
            if (ReqData == null) return PAError.NotRequestError;
            if (Sender == null || resDatas == null || resDatas.Length < startIndex + length) return PAError.CommandParseError;
            Param param = Sender as Param;
            if (param == null) return PAError.CommandParseError;
            // The reply must be longer than the request and repeat its first four bytes before the
            // value is decoded from offset 4.
            if (length > ReqData.Length &&ReqData[0]== resDatas[startIndex]&&
                ReqData[1] == resDatas[startIndex + 1] && ReqData[2] == resDatas[startIndex + 2] && ReqData[3] == resDatas[startIndex + 3])
            {
                if (param.SetValue(resDatas, startIndex + 4))
                {
                    param.Status = ParamStatus.Good;
                    return PAError.NoError;
                }
                // This separates a well-formed reply whose value bytes the parameter rejected from
                // a reply that does not match the request at all.
                return PAError.ParamParseError;
            }
            return PAError.CommandParseError;
        }
    }
}
