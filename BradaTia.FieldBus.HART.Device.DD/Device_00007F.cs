using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
    /// <summary>
    /// 表压变送器
    /// </summary>
    public class VDD_007F : HartPresureTransmitterDevice
    {
        /// <summary>
        /// Maps each trim command number to its reply parser in SensorTrimCommandParsers; 131 and
        /// 132 are the numbers HighTrimPoint and LowTrimPoint send below, so each command sent has
        /// a parser registered.
        /// </summary>
        public VDD_007F(HART.Hart hart, UniqueIdentifier uniqIdentifier):base(hart,uniqIdentifier)
        {
            //初始化变送器调校命令侦
            SensorTrimCommandParsers[131] = new CommandParserHandler(Command131_Parser);
            SensorTrimCommandParsers[132] = new CommandParserHandler(Command132_Parser);
        }

        public HartError Command131_Parser(HartFrame rcvFrame)
        {
            // Returns success without reading rcvFrame, so any reply to command 131 is accepted
            // and nothing from it is stored.
            return HartError.NoError;
        }

        public HartError Command132_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        //本设备的传感器调校方式是用20mA和4mA电流点输出的实际的压力值来调校。
        public override float LowTrimPoint
        {
            set
            {
                // Payload is 5 bytes: byte 0 is the PV unit code and bytes 1–4 are the pressure
                // value as converted by Hart.FloatToBytes, so the device reads the value in the
                // current PV unit.
                byte[] arrData = new byte[5];
                arrData[0] = (byte)iPV_Unit_Code.Value;
                Array.Copy(BradaTia.FieldBus.HART.Hart.FloatToBytes(value), 0, arrData, 1, 4);
                // The low point goes out as command 132 and the high point as 131, the reverse of
                // numeric order.
                HartError hartError = SendCommand(132, arrData);
                // A null result or NoError both count as success; any other error is thrown as
                // HartException, so callers of this setter must be ready to catch it.
                if (!HartError.IsNullOrNoError(hartError))
                    throw new HartException(hartError);
            }
        }

        public override float HighTrimPoint
        {
            set
            {
                byte[] arrData = new byte[5];
                arrData[0] = (byte)iPV_Unit_Code.Value;
                Array.Copy(BradaTia.FieldBus.HART.Hart.FloatToBytes(value), 0, arrData, 1, 4);
                HartError hartError = SendCommand(131, arrData);
                if (!HartError.IsNullOrNoError(hartError))
                    throw new HartException(hartError);
            }
        }
    }

    /// <summary>
    /// 表压变送器 版本01
    /// </summary>
    public class VDD_007F_01 : HartPresureTransmitterDevice
    {
        /// <summary>
        /// Same trim scheme as VDD_007F but with different command numbers: 160 for low, 161 for
        /// high, and 164 for restoring the trim.
        /// </summary>
        public VDD_007F_01(HART.Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            //初始化变送器调校命令侦
            SensorTrimCommandParsers[161] = new CommandParserHandler(Command161_Parser);
            SensorTrimCommandParsers[160] = new CommandParserHandler(Command160_Parser);
            SensorTrimCommandParsers[164] = new CommandParserHandler(Command164_Parser);
        }

        public HartError Command161_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public HartError Command160_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public HartError Command164_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public override float LowTrimPoint
        {
            set
            {
                byte[] arrData = new byte[5];
                arrData[0] = (byte)iPV_Unit_Code.Value;
                Array.Copy(BradaTia.FieldBus.HART.Hart.FloatToBytes(value), 0, arrData, 1, 4);
                // Same 5-byte unit-plus-float payload as in VDD_007F, sent as command 160.
                HartError hartError = SendCommand(160, arrData);
                if (!HartError.IsNullOrNoError(hartError))
                    throw new HartException(hartError);
            }
        }

        public override float HighTrimPoint
        {
            set
            {
                byte[] arrData = new byte[5];
                arrData[0] = (byte)iPV_Unit_Code.Value;
                Array.Copy(BradaTia.FieldBus.HART.Hart.FloatToBytes(value), 0, arrData, 1, 4);
                // High point uses command 161, one above the low-point command.
                HartError hartError = SendCommand(161, arrData);
                if (!HartError.IsNullOrNoError(hartError))
                    throw new HartException(hartError);
            }
        }

        public override byte TrimRestore
        {
            set
            {
                // Restore sends command 164 with no payload; the value assigned to the property is
                // ignored.
                HartError hartError = SendCommand(164, null);
                if (!HartError.IsNullOrNoError(hartError))
                    throw new HartException(hartError);
            }
        }
    }
}
