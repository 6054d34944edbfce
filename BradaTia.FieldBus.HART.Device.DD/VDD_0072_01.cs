/*
 * Adds sensor trim to a pressure transmitter device using commands 196 and 200. Both trim points
 * go out as command 196, with a trailing selector byte that tells low from high. TrimRestore sends
 * command 200 with no data. Every setter turns a returned error into a HartException, and the
 * registered parsers return NoError without reading the frame.
 */
using BradaTia.FieldBus.HART;

namespace BradaTia.FieldBus.HART.Device.DD {
  public class VDD_0072_01 : HartPresureTransmitterDevice {
    #region CONSTRUCTORS
    public VDD_0072_01(Hart hart, UniqueIdentifier uniqIdentifier) : base(hart, uniqIdentifier) {
      base.SensorTrimCommandParsers[196] = new CommandParserHandler(Command196_Parser);
      base.SensorTrimCommandParsers[200] = new CommandParserHandler(Command200_Parser);
    }
    #endregion// constructors

    #region PUBLIC METHODS

    public HartError Command196_Parser(HartFrame rcvFrame) {
      return HartError.NoError;
    }

    public HartError Command200_Parser(HartFrame rcvFrame) {
      return HartError.NoError;
    }

    #endregion // public methods

    #region PUBLIC PROPERTIES

    public override float LowTrimPoint {
      set {
        // Six bytes: unit code, the four bytes from Hart.FloatToBytes, then a selector byte.
        byte[] cmdData = new byte[6];
        cmdData[0] = (byte)base.iPV_Unit_Code.Value;
        System.Array.Copy(Hart.FloatToBytes(value), 0, cmdData, 1, 4);
        // Selector 1 marks the low point; HighTrimPoint sends the same command with 2.
        cmdData[5] = 1;
        HartError error = base.SendCommand(196, cmdData);

        if (!HartError.IsNullOrNoError(error))
          throw new HartException(error);
      }
    }

    public override float HighTrimPoint {
      set {
        byte[] cmdData = new byte[6];
        cmdData[0] = (byte)base.iPV_Unit_Code.Value;
        System.Array.Copy(Hart.FloatToBytes(value), 0, cmdData, 1, 4);
        cmdData[5] = 2;
        HartError error = base.SendCommand(196, cmdData);

        if (!HartError.IsNullOrNoError(error))
          throw new HartException(error);
      }
    }

    public override byte TrimRestore {
      set {
        // The assigned byte value is ignored, and the command goes out with a null payload.
        HartError error = base.SendCommand(200, (byte[])null);
        if (!HartError.IsNullOrNoError(error))
          throw new HartException(error);
      }
    }



    #endregion // public properties
  }
}
