/*
 * Writes the sensor's low and high trim points for a HART pressure transmitter by sending commands
 * 131 and 130 with the value and primary-variable unit code. It throws HartException when the
 * device reports an error.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_00BC : HartPresureTransmitterDevice
    {
        public VDD_00BC(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier) 
        {
            // Commands 138, 130 and 131 all share one parser, so replies to both trim commands are
            // accepted without reading their data.
            this.SensorTrimCommandParsers[138] = Command138_Parser;
            this.SensorTrimCommandParsers[130] = Command138_Parser;
            this.SensorTrimCommandParsers[131] = Command138_Parser;
        }

        /// <summary>
        /// Ignores the frame and always returns NoError.
        /// </summary>
        public HartError Command138_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public override float LowTrimPoint
        {
            set
            {
                // Payload layout: byte 0 is zero, byte 1 is the primary-variable unit code, and
                // bytes 2–5 are the trim value from Hart.FloatToBytes.
                byte[] dataBuffer = new byte[6];
                dataBuffer[0] = 0;
                dataBuffer.SetValue(this.iPV_Unit_Code.Value, 1);

                Array.Copy(Hart.FloatToBytes(value), 0, dataBuffer, 2, 4);

                // A null result counts as success.
                HartError hartError = this.SendCommand(131, dataBuffer);
                if (HartError.IsNullOrNoError(hartError) == false)
                {
                    throw new HartException(hartError);
                }
            }
        }

        public override float HighTrimPoint
        {
            set
            {
                byte[] dataBuffer = new byte[6];
                dataBuffer[0] = 0;
                dataBuffer.SetValue(this.iPV_Unit_Code.Value, 1);

                Array.Copy(Hart.FloatToBytes(value), 0, dataBuffer, 2, 4);

                // Same payload as LowTrimPoint, sent with command 130.
                HartError hartError = this.SendCommand(130, dataBuffer);
                if (HartError.IsNullOrNoError(hartError) == false)
                {
                    throw new HartException(hartError);
                }
            }
        }
    }
}
