/*
 * Sets up a pressure transmitter variant whose sensor trim uses command 131 for the high point and
 * 132 for the low point. The constructor registers a parser for both numbers, and each parser
 * returns NoError without inspecting the frame. Each setter builds the same five-byte payload of
 * unit code and float, and raises a HartException when the send returns an error other than null
 * or NoError.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0032_01 : HartPresureTransmitterDevice
    {      
        public VDD_0032_01(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            this.SensorTrimCommandParsers[131] = new CommandParserHandler(Command131_Parser);
            this.SensorTrimCommandParsers[132] = new CommandParserHandler(Command132_Parser);
        }

        public HartError Command131_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public HartError Command132_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public override float LowTrimPoint
        {
            set
            {
                // Byte 0 carries the unit code and bytes 1 to 4 carry the trim value from
                // Hart.FloatToBytes.
                byte[] data = new byte[5];
                data.SetValue(this.iPV_Unit_Code.Value, 0);
                Array.Copy(Hart.FloatToBytes(value), 0, data, 1, 4);
                HartError error = this.SendCommand(132, data);
                if (!HartError.IsNullOrNoError(error)) throw new HartException(error);
            }
        }

        public override float HighTrimPoint
        {
            set
            {
                byte[] data = new byte[5];
                data.SetValue(this.iPV_Unit_Code.Value, 0);
                Array.Copy(Hart.FloatToBytes(value), 0, data, 1, 4);
                HartError error = this.SendCommand(131, data);
                if (!HartError.IsNullOrNoError(error)) throw new HartException(error);
            }
        }
    }
}
