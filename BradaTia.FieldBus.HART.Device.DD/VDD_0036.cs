/*
 * Maps sensor-trim operations of a HART pressure transmitter onto device-specific commands sent
 * with no data bytes: the low point uses 131, the high point 130, and restore 192. Replies to all
 * three go to one parser that reports success without reading the frame, so only an error from
 * SendCommand raises a HartException.
 */
using System;
using BradaTia.FieldBus.HART;
using BradaTia.FieldBus.HART.Device;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0036 : HartPresureTransmitterDevice
    {
        public VDD_0036(Hart hart, UniqueIdentifier uniqIdentifier) : base(hart, uniqIdentifier) 
        {
            // All three commands used by the setters below share this parser, so none of their
            // replies is decoded.
            base.SensorTrimCommandParsers[192] = Command192_Parser;
            base.SensorTrimCommandParsers[130] = Command192_Parser;
            base.SensorTrimCommandParsers[131] = Command192_Parser;
        }
        public HartError Command192_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }
        public override Single LowTrimPoint 
        {
            set 
            {
                // The assigned value is not sent, so any value triggers the same command.
                HartError error = base.SendCommand(131, null);
                if( !HartError.IsNullOrNoError(error)) 
                    throw new HartException( error );
            }
        }
        public override Single HighTrimPoint
        {
            set
            {
                HartError error = base.SendCommand(130, null);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }
        public override byte TrimRestore 
        {
            set 
            {
            HartError error = base.SendCommand(192, null);
            if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }
    }
}
