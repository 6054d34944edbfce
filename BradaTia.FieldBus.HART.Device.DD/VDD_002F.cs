/*
 * Writes low and high sensor trim points with commands 136 and 137, and registers reply parsers
 * for both that report no error for any frame.
 */
using System;
using BradaTia.FieldBus.HART;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_002F : HartPresureTransmitterDevice
    {
        public VDD_002F(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart,uniqIdentifier)
        {
            // Adds or replaces the parser entries under keys 137 and 136.
            this.SensorTrimCommandParsers[137] = new CommandParserHandler(Command137_Parser);
            this.SensorTrimCommandParsers[136] = new CommandParserHandler(Command136_Parser);
        }

        public HartError Command137_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public HartError Command136_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }


        public override float LowTrimPoint
        {
            set
            {
                // Payload: byte 0 is the current primary variable unit code, and bytes 1 to 4 are
                // the value as returned by Hart.FloatToBytes.
                byte[] PV_OUT = new byte[5];
                PV_OUT[0] = iPV_Unit_Code.Value;
                Array.Copy(Hart.FloatToBytes(value), 0, PV_OUT, 1, 4);
                HartError e = SendCommand(136, PV_OUT);
                // Any error other than none is raised as HartException.
                if (!HartError.IsNullOrNoError(e)) throw new HartException(e);
            }
        }
        public override float HighTrimPoint
        {
            set
            {
                byte[] PV_OUT = new byte[5];
                PV_OUT[0] = iPV_Unit_Code.Value;
                Array.Copy(Hart.FloatToBytes(value), 0, PV_OUT, 1, 4);
                // Same five-byte layout as the low point, sent as command 137.
                HartError e = SendCommand(137, PV_OUT);
                if (!HartError.IsNullOrNoError(e)) throw new HartException(e);
            }
        }
    }
}
