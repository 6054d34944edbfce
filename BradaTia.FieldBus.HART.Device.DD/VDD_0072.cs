/*
 * Adds sensor trim to a pressure transmitter device: the constructor maps commands 131 and 132 to
 * local parsers, and the two write-only trim properties send those commands with a 5-byte payload
 * built from the current unit code and the trim value, throwing on any returned error.
 */
using BradaTia.FieldBus.HART;

namespace BradaTia.FieldBus.HART.Device.DD {
  public class VDD_0072 : HartPresureTransmitterDevice {
    #region CONSTRUCTORS
    public VDD_0072(Hart hart, UniqueIdentifier uniqIdentifier) : base(hart, uniqIdentifier) {
      // Entries in the base class's parser table are keyed by command number; both parsers here
      // return NoError without reading the frame.
      base.SensorTrimCommandParsers[131] = new CommandParserHandler(Command131_Parser);
      base.SensorTrimCommandParsers[132] = new CommandParserHandler(Command132_Parser);

    }
    #endregion// constructors

    #region PUBLIC METHODS

    public HartError Command131_Parser(HartFrame rcvFrame) {
      return HartError.NoError;
    }

    public HartError Command132_Parser(HartFrame rcvFrame) {
      return HartError.NoError;
    }

    #endregion // public methods

    #region PUBLIC PROPERTIES

    public override float LowTrimPoint {
      set {
        // Payload layout: byte 0 holds the unit code taken from iPV_Unit_Code, and bytes 1–4 hold
        // the four bytes from Hart.FloatToBytes(value).
        byte[] cmdData = new byte[5];
        cmdData[0] = (byte)base.iPV_Unit_Code.Value;
        System.Array.Copy(Hart.FloatToBytes(value), 0, cmdData, 1, 4);
        HartError error = base.SendCommand(132, cmdData);

        if (!HartError.IsNullOrNoError(error))
          throw new HartException(error);
      }
    }

    public override float HighTrimPoint {
      set {
        byte[] cmdData = new byte[5];
        cmdData[0] = (byte)base.iPV_Unit_Code.Value;
        System.Array.Copy(Hart.FloatToBytes(value), 0, cmdData, 1, 4);
        // The high point goes out as command 131, while LowTrimPoint uses 132.
        HartError error = base.SendCommand(131, cmdData);

        if (!HartError.IsNullOrNoError(error))
          throw new HartException(error);
      }
    }


    #endregion // public properties
  }
}
