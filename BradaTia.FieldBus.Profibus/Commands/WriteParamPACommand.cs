/*
 * Builds a write request for one device parameter and checks the device's reply against it.
 * GetInstance takes ReqData from the parameter's write request and keeps the parameter as Sender.
 * Parse then compares the first four reply bytes at startIndex with the first four request bytes.
 * On a match it updates the parameter from the request's own data after that four-byte header and
 * marks the parameter Good.
 */
using System;
using BradaTia.FieldBus.Profibus.Devices.Params;

namespace BradaTia.FieldBus.Profibus.Commands
{
    internal class WriteParamPACommand : PACommand
    {
        /// <summary>
        /// The constructor is private, so ReqData and Sender can only be set through GetInstance.
        /// </summary>
        private WriteParamPACommand()
            : base((UInt16)0x0A0C, null,null)
        {
        }

        /// <summary>
        /// Every call builds its own instance, as ReadParamPACommand does, so a write under way
        /// keeps its ReqData and Sender while another device's write is requested.
        /// </summary>
        public static WriteParamPACommand GetInstance(Param param, byte[] paramData)
        {
            if (param == null) return null;

            WriteParamPACommand entity = new WriteParamPACommand();

            // 获取请求数据
            entity.ReqData = param.GetWriteRequest(paramData);
            entity.Sender = param;
            return entity;
        }

        public override PAError Parse(byte[] resDatas, int startIndex, int length)
        {
            if (this.ReqData == null) return PAError.NotRequestError;
            // A null reply, or one holding fewer than startIndex + length bytes, counts as a
            // command parse error rather than a missing request.
            if (Sender == null || resDatas == null || resDatas.Length < (startIndex + length)) return PAError.CommandParseError;

            Param param = Sender as Param;
            // Sender must be a Param; any other object ends as a command error, as does any reply
            // with length under 4.
            if (param == null) return PAError.CommandParseError;

            // 核对数据
            if (length >= 4 && ReqData.Length >= 4
                && ReqData[0] == resDatas[startIndex]
                && ReqData[1] == resDatas[startIndex + 1]
                && ReqData[2] == resDatas[startIndex + 2]
                && ReqData[3] == resDatas[startIndex + 3])
            {
                // 解析命令
                if (param.Parse(ReqData, 4, ReqData.Length - 4))
                {
                    // 解析成功,更新连接状态
                    param.Status = ParamStatus.Good;
                    return PAError.NoError;
                }
                else
                {
                    // 设备参数解析出错
                    return PAError.ParamParseError;
                }

            }
            else
            {
                // 命令解析错误
                return PAError.CommandParseError;
            }
        }
    }
}
