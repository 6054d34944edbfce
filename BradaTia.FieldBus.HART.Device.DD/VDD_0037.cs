/*
 * Sets up a pressure transmitter whose trim restore sends command 133 and throws a HartException
 * if the call returns an error.
 */
namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0037 : HartPresureTransmitterDevice
    {
        public VDD_0037(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            SensorTrimCommandParsers[133] = Command133_Parser;
        }

        public HartError Command133_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        public override byte TrimRestore
        {
            set
            {
                // The assigned value is not sent; the request carries a null payload.
                HartError err = SendCommand(133, null);
                if (!HartError.IsNullOrNoError(err))
                    throw new HartException(err);
            }
        }
    }
}
