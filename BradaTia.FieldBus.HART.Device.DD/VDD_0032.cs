/*
 * Sets up a pressure transmitter variant whose sensor trim uses device commands 135, 145 and 136.
 * The constructor registers a parser for each number, and each parser returns NoError without
 * reading the reply frame. The low and high trim setters send a five-byte payload of the primary
 * variable unit code and the trim value. TrimRestore sends 136 with no payload. Any error other
 * than null or NoError is thrown as a HartException.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0032 : HartPresureTransmitterDevice
    {      
        public VDD_0032(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            this.SensorTrimCommandParsers[135] = new CommandParserHandler(Command135_Parser);
            this.SensorTrimCommandParsers[145] = new CommandParserHandler(Command145_Parser);
            this.SensorTrimCommandParsers[136] = new CommandParserHandler(Command136_Parser);
        }

        public HartError Command135_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public HartError Command145_Parser(HartFrame rcvFrame)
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
                // Byte 0 holds the unit code; bytes 1 to 4 hold the float as converted by
                // Hart.FloatToBytes.
                byte[] data = new byte[5];
                data.SetValue(this.iPV_Unit_Code.Value, 0);
                Array.Copy(Hart.FloatToBytes(value), 0, data, 1, 4);
                // The low trim point goes out as command 145, not 135, which is used for the high
                // point.
                HartError error = this.SendCommand(145, data);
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
                HartError error = this.SendCommand(135, data);
                if (!HartError.IsNullOrNoError(error)) throw new HartException(error);
            }
        }

        public override byte TrimRestore
        {
            set
            {
                // The assigned byte is ignored; assigning any value sends the restore command.
                HartError error = this.SendCommand(136, null);
                if (!HartError.IsNullOrNoError(error)) throw new HartException(error);
            }
        }
    }
}
