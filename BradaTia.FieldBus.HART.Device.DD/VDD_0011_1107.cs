/*
 * Pressure-transmitter variant that performs every trim operation with command 0x91 (145). A trim
 * setter sends five bytes: a selector byte (0x74 for the low point, 0x75 for the high point)
 * followed by four bytes from Hart.FloatToBytes. Any result other than null or NoError is thrown
 * as a HartException.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0011_1107 : HartPresureTransmitterDevice
    {
		public VDD_0011_1107(Hart hart, UniqueIdentifier uniqIdentifier)
			: base(hart, uniqIdentifier)
		{
			// Only 0x91 gets a parser, and that parser accepts any reply as NoError.
			SensorTrimCommandParsers[0x91] = new CommandParserHandler(Command145_Parser);
		}

		public HartError Command145_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}

		/// <summary>
		/// 0KPA
		/// </summary>
		public override float LowTrimPoint
		{
			get
			{
				return base.LowTrimPoint;
			}
			set
			{
				byte sensorMap1 = 0x74;
				byte[] charBuff = new byte[5];
				charBuff[0] = sensorMap1;
				// The float fills bytes 1-4, right after the selector in byte 0.
				Array.Copy((Array)Hart.FloatToBytes(value), 0, (Array)charBuff, 1, 4);
				HartError error = SendCommand(0x91, charBuff);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}

		//900.000000 KPA
		public override float HighTrimPoint
		{
			get
			{
				return base.HighTrimPoint;
			}
			set
			{
				byte sensorMap = 0x75;
				byte[] charBuff = new byte[5];
				charBuff[0] = sensorMap;
				Array.Copy((Array)Hart.FloatToBytes(value), 0, (Array)charBuff, 1, 4);
				HartError error = SendCommand(0x91, charBuff);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}

		public override byte TrimRestore
		{
			set
			{
				// Restore sends 0x91 with null in place of a payload. The assigned byte value is
				// not read.
				HartError error = SendCommand(0x91, null);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}
	}
}
