/*
 * Routes sensor trim writes for this pressure transmitter through two device-specific commands.
 * Setting the low or high trim point packs the primary variable unit code and the value into a
 * payload and sends command 134 or 135. The constructor registers parsers for those command
 * numbers in the inherited sensor-trim table.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0060 : HartPresureTransmitterDevice
    {
        #region 构造函数
        public VDD_0060(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            #region 命令解析
            // Entries are keyed by command number, so replies to 135 and 134 go to the parsers
            // below.
            SensorTrimCommandParsers[135] = new CommandParserHandler(Command135_Parser);
            SensorTrimCommandParsers[134] = new CommandParserHandler(Command134_Parser);
            #endregion
        }
        #endregion

        #region 命令解析
        /// <summary>
        /// Reads nothing from the reply, so any response yields NoError. Failures surface only
        /// through the error that SendCommand returns.
        /// </summary>
        public HartError Command135_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError; 
        }

        public HartError Command134_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError; 
        }
        #endregion

        #region 属性
        #region 传感器微调
        public override float LowTrimPoint
        {
            set
            {
                // Payload is 5 bytes: byte 0 holds the current PV unit code, and bytes 1 to 4 hold
                // the four bytes from Hart.FloatToBytes.
                byte[] data = new byte[5];
                data.SetValue(iPV_Unit_Code.Value, 0);
                Array.Copy(Hart.FloatToBytes(value), 0, data, 1, 4);
                HartError error = SendCommand(134, data);
                // A null or NoError result counts as success; any other error is thrown to the
                // caller of the setter.
                if (!HartError.IsNullOrNoError(error)) 
                    throw new HartException(error);
            }
        }

        public override float HighTrimPoint
        {
            set
            {
                // Same layout as LowTrimPoint; only the command number differs.
                byte[] data = new byte[5];
                data.SetValue(iPV_Unit_Code.Value, 0);
                Array.Copy(Hart.FloatToBytes(value), 0, data, 1, 4);
                HartError error = this.SendCommand(135, data);
                if (!HartError.IsNullOrNoError(error)) 
                    throw new HartException(error);
            }
        }
        #endregion
        #endregion
    }
}
