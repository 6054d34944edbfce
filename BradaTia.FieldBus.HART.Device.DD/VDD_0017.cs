/*
 * Adapts a HART pressure transmitter so that its sensor trim operations go through device-specific
 * commands 130, 131 and 133. Each trim setter sends its command with no data and throws
 * HartException on any error, and the registered parser then accepts the reply.
 */
using BradaTia.FieldBus.HART;


namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0017 : HartPresureTransmitterDevice
    {
        public VDD_0017(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            // The same handler is registered for all three trim commands, so any reply to 130, 131
            // or 133 parses as success.
            SensorTrimCommandParsers[133] = new CommandParserHandler(Command133_Parser);
            SensorTrimCommandParsers[130] = new CommandParserHandler(Command133_Parser);
            SensorTrimCommandParsers[131] = new CommandParserHandler(Command133_Parser);
        }

        /// <summary>
        /// Returns NoError without reading the frame's contents.
        /// </summary>
        public HartError Command133_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public override float LowTrimPoint
        {
            set
            {
                // The assigned value is not sent, because the command carries no data. The getter
                // reports LRV instead.
                HartError error = SendCommand(131, null);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
            get { return LRV; }
        }

        public override float HighTrimPoint
        {
            set
            {
                // Sends command 130 with no data, and the getter reports URV.
                HartError error = SendCommand(130, null);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
            get { return URV; }
        }

        /// <summary>
        /// This property is write-only, and any assigned byte simply triggers command 133.
        /// </summary>
        public override byte TrimRestore 
        { 
            set
            {
                HartError error = SendCommand(133, null);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            } 
        }
    }
}
