/*
 * Drives sensor trim on a pressure transmitter through HART command 242. Each write-only trim
 * property builds a nine-byte request whose first byte selects the action, sends it with
 * SendCommand, and throws a HartException for any returned error. The constructor registers the
 * command 242 reply parser in the base sensor-trim parser table.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0086 : HartPresureTransmitterDevice
    {
        #region Constructor
        public VDD_0086(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            // The table is keyed by command number, so this replaces any parser already mapped to
            // 242.
            this.SensorTrimCommandParsers[242] = new CommandParserHandler(this.Command242_Parser);
        }
        #endregion

        #region Command parsers
        public HartError Command242_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }
        #endregion Command parsers


        public override float LowTrimPoint
        {
            set
            {
                byte[] data = new byte[9];
                data[0] = 0x20;
                // Bytes 1-4 carry the current PV reading and bytes 5-8 the assigned target value,
                // each as four bytes from Hart.FloatToBytes.
                Array.Copy(Hart.FloatToBytes(PV), 0, data, 1, 4);
                Array.Copy(Hart.FloatToBytes(value), 0, data, 5, 4);
                
                HartError hartError = this.SendCommand(242, data);
                if (!HartError.IsNullOrNoError(hartError))
                    throw new HartException(hartError);
            }
        }

        public override float HighTrimPoint
        {
            set
            {
                byte[] data = new byte[9];
                data[0] = 0x10;
                Array.Copy(Hart.FloatToBytes(PV), 0, data, 1, 4);
                Array.Copy(Hart.FloatToBytes(value), 0, data, 5, 4);

                HartError hartError = this.SendCommand(242, data);
                if (!HartError.IsNullOrNoError(hartError))
                    throw new HartException(hartError);
            }
        }

        public override byte TrimRestore
        {
            set
            {
                byte[] data = new byte[9];
                data[0] = 0x30;
                // Both float fields are zero here, and the assigned byte is not sent.
                Array.Copy(Hart.FloatToBytes(0), 0, data, 1, 4);
                Array.Copy(Hart.FloatToBytes(0), 0, data, 5, 4);
                HartError hartError = this.SendCommand(242, data);
                if (!HartError.IsNullOrNoError(hartError))
                    throw new HartException(hartError);
            }
        }
    }
}
