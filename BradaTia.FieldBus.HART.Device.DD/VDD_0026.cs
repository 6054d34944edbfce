/*
 * Two device classes build sensor-trim requests for a pressure transmitter and send them through
 * the inherited SendCommand. Each constructor registers reply handlers in
 * SensorTrimCommandParsers, keyed by command number. The trim-point setters pack a 7-byte payload
 * for command 82, and TrimRestore sends command 138. VDD_0026_131 also brackets each command 82
 * with command 170, sending 1 before it and 0 after it.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0026_82 : HartPresureTransmitterDevice
    {
        public VDD_0026_82(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            // The parsers registered here take no data from the reply frame and report NoError, so
            // any frame for these commands counts as accepted.
            SensorTrimCommandParsers[82] = Command82_Parser;
            SensorTrimCommandParsers[138] = Command138_Parser;
        }

        public HartError Command82_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public HartError Command138_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public override float LowTrimPoint
        {
            get { return base.LowTrimPoint; }
            set
            {
                // The payload is 7 bytes: index 0 is 0, index 1 selects the point, index 2 holds
                // the current PV unit code and indexes 3 to 6 hold the 4 bytes of the float. For
                // example, setting 100f copies the 4 bytes from FloatToBytes(100f) into indexes 3
                // to 6.
                byte[] buffer = new byte[1 + 1 + 1 + 4];
                buffer[0] = 0;
                // A value of 1 marks the low point; HighTrimPoint sends 2 in this slot.
                buffer[1] = 1;
                buffer[2] = iPV_Unit_Code.Value;
                Array.Copy(Hart.FloatToBytes(value), 0, buffer, 3, 4);
                HartError error = SendCommand(82, buffer);
                // A null result counts as success, and any other error is raised as a
                // HartException.
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }

        public override float HighTrimPoint
        {
            get { return base.HighTrimPoint; }
            set
            {
                byte[] buffer = new byte[1 + 1 + 1 + 4];
                buffer[0] = 0;
                buffer[1] = 2;
                buffer[2] = iPV_Unit_Code.Value;
                Array.Copy(Hart.FloatToBytes(value), 0, buffer, 3, 4);
                HartError error = SendCommand(82, buffer);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }

        public override byte TrimRestore
        {
            set
            {
                // The payload is a single zero byte.
                HartError error = SendCommand(138, new byte[1]);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }
    }

    public class VDD_0026_131 : HartPresureTransmitterDevice
    {
        public VDD_0026_131(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            // Commands 82 and 170 reuse Command131_Parser, so their replies are accepted in the
            // same way.
            SensorTrimCommandParsers[131] = Command131_Parser;
            SensorTrimCommandParsers[138] = Command138_Parser;
            SensorTrimCommandParsers[82] = Command131_Parser;
            SensorTrimCommandParsers[170] = Command131_Parser;
        }

        public HartError Command131_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public HartError Command138_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public override float LowTrimPoint
        {
            get { return base.LowTrimPoint; }
            set
            {
                // The error from this command is not checked, so command 82 is sent even if this
                // call fails.
                SendCommand(170, new byte[]{1});
                byte[] buffer = new byte[1 + 1 + 1 + 4];
                buffer[0] = 0;
                buffer[1] = 1;
                buffer[2] = iPV_Unit_Code.Value;
                Array.Copy(Hart.FloatToBytes(value), 0, buffer, 3, 4);
                HartError error = SendCommand(82, buffer);
                // This goes out before the error check, so the closing 170 is still sent when
                // command 82 returns an error, as long as SendCommand itself does not throw.
                SendCommand(170, new byte[]{0});
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }

        public override float HighTrimPoint
        {
            get { return base.HighTrimPoint; }
            set
            {
                // This is the same 170-bracketed sequence as LowTrimPoint, with 2 at index 1 to
                // select the high point.
                SendCommand(170, new byte[] { 1 });
                byte[] buffer = new byte[1 + 1 + 1 + 4];
                buffer[0] = 0;
                buffer[1] = 2;
                buffer[2] = iPV_Unit_Code.Value;
                Array.Copy(Hart.FloatToBytes(value), 0, buffer, 3, 4);
                HartError error = SendCommand(82, buffer);
                SendCommand(170, new byte[]{0});
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }

        public override byte TrimRestore
        {
            set
            {
                HartError error = SendCommand(138, new byte[1]);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }
    }
}
