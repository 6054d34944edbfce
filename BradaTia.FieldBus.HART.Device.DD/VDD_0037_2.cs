/*
 * Sets up a pressure transmitter whose trim restore sends command 172 with the assigned byte as a
 * one-byte payload, throwing a HartException when the call returns an error.
 */
namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0037_2 : HartPresureTransmitterDevice
    {
        public VDD_0037_2(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            SensorTrimCommandParsers[172] = Command172_Parser;
        }

        /// <summary>
        /// Accepts any reply without reading it.
        /// </summary>
        public HartError Command172_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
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
