/*
 * Device class for a pressure transmitter variant that sends low trim, high trim and trim restore
 * writes through command 146. It registers a handler for that command in the sensor-trim parser
 * table. Each setter builds a fixed-length payload, sends it, and turns any returned error into a
 * HartException, so callers learn of failure only by exception.
 */
using System;
using BradaTia.FieldBus.HART;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_002A_146 : HartPresureTransmitterDevice
    {
        public VDD_002A_146(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            SensorTrimCommandParsers[146] = new CommandParserHandler(Command146_Parser);
        }

        public HartError Command146_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public override float LowTrimPoint
        {
            set
            {
                byte[] buff = new byte[6];
                buff[0] = 0x0C;
                buff[1] = 0xEC;
                // The payload is two fixed prefix bytes followed by the four bytes that
                // Hart.FloatToBytes returns for the value, filling all six bytes.
                Array.Copy(Hart.FloatToBytes(value), 0, buff, 2, 4);
                HartError commandError = SendCommand(146, buff);
                if (!HartError.IsNullOrNoError(commandError))
                    throw new HartException(commandError);
            }
        }

        public override float HighTrimPoint
        {
            set
            {
                byte[] buff = new byte[6];
                buff[0] = 0x0C;
                // Differs from the low trim payload only in this second byte.
                buff[1] = 0xEE;
                Array.Copy(Hart.FloatToBytes(value), 0, buff, 2, 4);
                HartError commandError = SendCommand(146, buff);
                if (!HartError.IsNullOrNoError(commandError))
                    throw new HartException(commandError);
            }
        }

        public override byte TrimRestore
        {
            set
            {
                // All three bytes are constants, so the value assigned to TrimRestore is not sent.
                byte[] buff = new byte[3];
                buff[0] = 0x19;
                buff[1] = 0x14;
                buff[2] = 0x02;
                HartError commandError = SendCommand(146, buff);
                if (!HartError.IsNullOrNoError(commandError))
                    throw new HartException(commandError);
            }
        }
    }
}
