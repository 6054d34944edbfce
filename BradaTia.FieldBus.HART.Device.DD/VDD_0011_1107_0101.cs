/*
 * Pressure-transmitter variant that trims with command 0x91 (145), using selector bytes 0x14 for
 * the low point and 0x15 for the high point. Each setter sends the selector followed by the four
 * bytes from Hart.FloatToBytes. A result other than null or NoError becomes a HartException.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0011_1107_0101:HartPresureTransmitterDevice
    {
		public VDD_0011_1107_0101(Hart hart, UniqueIdentifier uniqIdentifier)
			: base(hart, uniqIdentifier)
		{
			// The only parser registered accepts every 0x91 reply as NoError without inspecting
			// the frame.
			SensorTrimCommandParsers[0x91] = new CommandParserHandler(Command145_Parser);
		}

		public HartError Command145_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}

		//0.300000 MPA
		public override float LowTrimPoint
		{
			get
			{
				return base.LowTrimPoint;
			}
			set
			{
				byte sensorMap = 0x14;
				// Byte 0 carries the selector and bytes 1-4 carry the float, for five bytes in
				// total.
				byte[] charBuff = new byte[5];
				charBuff[0] = sensorMap;
				Array.Copy((Array)Hart.FloatToBytes(value), 0, (Array)charBuff, 1, 4);
				HartError error = SendCommand(0x91, charBuff);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}

		//3.000000 MPA
		public override float HighTrimPoint
		{
			get
			{
				return base.HighTrimPoint;
			}
			set
			{
				byte sensorMap = 0x15;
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
				// Restore sends 0x91 with a null buffer and ignores the assigned byte.
				HartError error = SendCommand(0x91, null);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}
	}
}
