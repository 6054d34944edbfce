/*
 * Sets up a pressure transmitter that writes trim points with command 165 and restores trim with
 * command 172, throwing a HartException whenever a send returns an error. The trim-point getters
 * return LRV and URV, not values read from the device. Parsers for both commands accept every
 * reply without reading it.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0037_3 : HartPresureTransmitterDevice
    {
        public VDD_0037_3(Hart hart, UniqueIdentifier uniqIdentifier) : base(hart, uniqIdentifier)
        {
            SensorTrimCommandParsers[165] = Command165_Parser;
            SensorTrimCommandParsers[172] = Command172_Parser;
        }

        public HartError Command165_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public HartError Command172_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public override float LowTrimPoint
        {
            get
            {
                return LRV;
            }

            set
            {
                byte[] data = new byte[5];
                data[0] = 0x1; //zero
                // Copies the four bytes from Hart.FloatToBytes into indices 1 to 4, after the
                // selector byte, giving {0x01, b0, b1, b2, b3}.
                Array.Copy(Hart.FloatToBytes(value), 0, data, 1, 4);
                HartError err = SendCommand(165, data);
                if (!HartError.IsNullOrNoError(err))
                    throw new HartException(err);
            }
        }

        public override float HighTrimPoint
        {
            get
            {
                return URV;
            }

            set
            {
                byte[] data = new byte[5];
                // Selector 0x2 marks the high point; otherwise the payload is built the same way
                // as in the low-point setter.
                data[0] = 0x2; //100%
                Array.Copy(Hart.FloatToBytes(value), 0, data, 1, 4);
                HartError err = SendCommand(165, data);
                if (!HartError.IsNullOrNoError(err))
                    throw new HartException(err);
            }
        }

        public override byte TrimRestore
        {
            set
            {
                HartError error = SendCommand(172, new byte[] { value });
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }
    }
}
