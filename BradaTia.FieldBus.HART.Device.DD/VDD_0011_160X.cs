/*
 * Pressure-transmitter variant that uses command 0xAD (173) for both the low trim and the restore.
 * HighTrimPoint is not overridden here, so the base class handles it. Both setters send a six-byte
 * payload: a two-byte code, high byte first, then four bytes from Hart.FloatToBytes. Results other
 * than null or NoError become a HartException.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0011_160X : HartPresureTransmitterDevice
    {
		public VDD_0011_160X(Hart hart, UniqueIdentifier uniqIdentifier)
			: base(hart, uniqIdentifier)
		{
			// The lone 0xAD parser accepts every reply as NoError.
			SensorTrimCommandParsers[0xAD] = new CommandParserHandler(Command173_Parser);
		}

		public HartError Command173_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}

		/// <summary>
		/// 0MPA
		/// </summary>
		public override float LowTrimPoint
		{
			get
			{
				return base.LowTrimPoint;
			}
			set
			{
				UInt16 writeVariableCode = 0x004D;

				// The code 0x004D splits into 0x00, 0x4D, and the trim value fills bytes 2-5.
				byte[] charBuff = new byte[6];
				charBuff[0] = (byte)(writeVariableCode >> 8);
				charBuff[1] = (byte)(writeVariableCode);
				Array.Copy((Array)Hart.FloatToBytes(value), 0, (Array)charBuff, 2, 4);

				HartError error = SendCommand(0xAD, charBuff);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}


		public override byte TrimRestore
		{
			set
			{
				UInt16 writeVariableCode = 0x004C;

				byte[] charBuff = new byte[6];
				charBuff[0] = (byte)(writeVariableCode >> 8);
				charBuff[1] = (byte)(writeVariableCode);
				// Restore uses code 0x004C, packed as 0x00, 0x4C, with a fixed value of 0f rather
				// than the assigned byte.
				Array.Copy((Array)Hart.FloatToBytes(0f), 0, (Array)charBuff, 2, 4);

				HartError error = SendCommand(0xAD, charBuff);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}
	}
}
