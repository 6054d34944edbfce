/*
 * Device class for one pressure transmitter variant. It registers a handler for command 140 in the
 * sensor-trim parser table and sends trim restore as command 140 carrying the assigned byte. It
 * throws HartException when the command reports an error.
 */
using BradaTia.FieldBus.HART;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_002A : HartPresureTransmitterDevice
    {
        public VDD_002A(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            SensorTrimCommandParsers[140] = new CommandParserHandler(Command140_Parser);
        }

        public HartError Command140_Parser(HartFrame rcvFrame)
        {
            // The reply frame is not read, so any response to command 140 is accepted.
            return HartError.NoError;
        }

        public override byte TrimRestore
        {
            set
            {
                byte[] buff = new byte[1];
                buff[0] = value;
                HartError commandError = SendCommand(140, buff);
                if (!HartError.IsNullOrNoError(commandError))
                    throw new HartException(commandError);
            }
        }


    }
}
