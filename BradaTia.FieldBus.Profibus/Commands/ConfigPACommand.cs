/*
 * Builds the device-configuration requests for command 0x0A00 and parses their replies into the PA
 * instance's ConnectingDevices table. Every factory method reuses one shared static instance and
 * overwrites its request bytes and sender, so each call replaces the previous request. Parse
 * chooses a branch from the first request byte and the request length. It also requires the
 * reply's first byte to repeat that request byte.
 */
using System;
using BradaTia.FieldBus.Profibus.Devices;
namespace BradaTia.FieldBus.Profibus.Commands
{
    class ConfigPACommand: PACommand
    {
        private static ConfigPACommand entity=null;
        /// <summary>
        /// The command code 0x0A00 goes to the base, while the sender starts as null and is filled
        /// in by GetInstance.
        /// </summary>
        private ConfigPACommand(byte[] datas, object sender) : base(0x0A00, datas, sender) { }
        private static ConfigPACommand GetInstance(byte[] datas, PA paInstance)
        {
            if (entity == null)
            {
                entity = new ConfigPACommand(datas, null);
            }
            // Request bytes and sender are reassigned on every call, including when the instance
            // already exists.
            entity.ReqData = datas;
            entity.Sender = paInstance;
            return entity;
        }
        /// <summary>
        /// 获取读取单个设备参数的指令对象，获取的是离线设备配置书库
        /// </summary>
        /// <param name="paInstance"></param>
        /// <returns></returns>
        public static ConfigPACommand GetInstanceForOneDevice(PA paInstance)
        {
            return GetInstance(new byte[] { 0xFF }, paInstance);
        }
        /// <summary>
        /// 获取设备地址列表的指令对象
        /// </summary>
        /// <param name="paInstance"></param>
        /// <returns></returns>
        public static ConfigPACommand GetInstanceForAddressList(PA paInstance)
        {
            return GetInstance(new byte[] { 0x01 }, paInstance);
        }
        /// <summary>
        /// 获取设备地址列表的指令对象
        /// </summary>
        /// <param name="paInstance"></param>
        /// <returns></returns>
        public static ConfigPACommand GetInstanceForAddressList(PA paInstance,byte start,byte end)
        {
            return GetInstance(new byte[] {0x01,start,end }, paInstance);
        }
        /// <summary>
        /// 获取配置单个设备的指令
        /// </summary>
        /// <param name="address">设备地址</param>
        /// <param name="paInstance"></param>
        /// <returns></returns>
        public static ConfigPACommand GetInstanceForConfigDevice(byte address, PA paInstance)
        {
            return GetInstance(new byte[] { 0x02, address }, paInstance);
        }
        public override PAError Parse(byte[] resDatas, int startIndex, int length)
        {
            if (ReqData == null) return PAError.NotRequestError;
            // The bounds check keeps every read from startIndex to startIndex + length - 1 inside
            // the reply buffer.
            if (Sender == null || resDatas == null || resDatas.Length < startIndex + length) return PAError.CommandParseError;
            PA paInstance = Sender as PA;
            if (paInstance == null) return PAError.CommandParseError;
            if (ReqData.Length == 1 && ReqData[0] == 255)//获取单个设备请求对应的回复
            {
                // A device record is exactly 22 bytes: the echo byte 0xFF, the address byte, two
                // two-byte numbers, and a 16-byte name starting at offset 6.
                if (resDatas[startIndex] == 255 && length == 22)
                {
                    string name = Devices.Params.StringParam.ToString(resDatas, startIndex + 6, length - 6);
                    // Each pair of bytes is placed high byte second for BitConverter, so on a
                    // little-endian machine, offset bytes 0x12,0x34 give 0x1234.
                    Device device = new Device(paInstance, resDatas[startIndex + 1],
                        BitConverter.ToUInt16(new byte[] { resDatas[startIndex + 3], resDatas[startIndex + 2] }, 0),
                        BitConverter.ToUInt16(new byte[] { resDatas[startIndex + 5], resDatas[startIndex + 4] }, 0),
                        name);
                    // The new device replaces whatever entry was stored under the address byte
                    // from the reply.
                    paInstance.ConnectingDevices[resDatas[startIndex + 1]] = device;
                    return PAError.NoError;
                }
                return PAError.CommandParseError;
            }

            // The reply must start with 0x01 and carry at least one address. For example, the
            // reply 01 03 07 sets the entries for addresses 3 and 7 to null.
            if ((ReqData.Length == 1 || ReqData.Length == 3) && ReqData[0] == 1 &&(length>1 && resDatas[startIndex]==1))//获取设备地址列表请求对应的回复
            {
                for (int i = startIndex + 1; i < startIndex + length; i++)
                {
                    paInstance.ConnectingDevices[resDatas[i]] = null;//每个地址中连接设备都刷新
                }
                return PAError.NoError;
            }

            // Uses the same 22-byte layout as the single-device reply, but the echo byte is 0x02
            // and the request must be exactly two bytes.
            if (ReqData.Length == 2 && ReqData[0] == 2 && length == 22 && resDatas[startIndex] == 2)//配置单个设备请求对应的回复
            {
                string name = Devices.Params.StringParam.ToString(resDatas, startIndex + 6, length - 6);
                Device device = new Device(paInstance, resDatas[startIndex + 1],
                    BitConverter.ToUInt16(new byte[] { resDatas[startIndex + 3], resDatas[startIndex + 2] }, 0),
                    BitConverter.ToUInt16(new byte[] { resDatas[startIndex + 5], resDatas[startIndex + 4] }, 0),
                    name);
                paInstance.ConnectingDevices[resDatas[startIndex + 1]] = device;
                return PAError.NoError;
            }

            // Reached by any reply that matches none of the three request shapes.
            return PAError.CommandParseError;
        }
    }
}
