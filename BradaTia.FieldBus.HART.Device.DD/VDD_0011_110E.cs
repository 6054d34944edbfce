/*
 * Device variant that trims with command 0x91 (145) and the same selectors as the 0x91 pressure
 * variant: 0x74 for the low point, 0x75 for the high point. Each setter sends the selector plus
 * four float bytes from Hart.FloatToBytes. A result other than null or NoError becomes a
 * HartException.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0011_110E : HartPresureTransmitterDevice
    {
		public VDD_0011_110E(Hart hart, UniqueIdentifier uniqIdentifier)
			: base(hart, uniqIdentifier)
		{
			// The parser for 0x91 returns NoError for any reply frame.
			SensorTrimCommandParsers[0x91] = new CommandParserHandler(Command145_Parser);
		}

		public HartError Command145_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}


		/// <summary>
		/// 0℃/℉
		/// </summary>
		public override float LowTrimPoint
		{
			get
			{
				return base.LowTrimPoint;
			}
			set
			{
				// Starts as NoError but is overwritten by the SendCommand result before it is
				// checked.
				HartError error = HartError.NoError;

				byte[] charBuff = new byte[5];
				charBuff[0] = 0x74;
				// Bytes 1-4 receive the float, following the selector in byte 0.
				Array.Copy((Array)Hart.FloatToBytes(value), 0, (Array)charBuff, 1, 4);

				error = SendCommand(0x91, charBuff);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}


		/// <summary>
		/// 900℃/℉
		/// </summary>
		public override float HighTrimPoint
		{
			get
			{
				return base.HighTrimPoint;
			}
			set
			{
				byte[] charBuff = new byte[5];
				charBuff[0] = 0x75;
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
				// Restore passes null instead of a payload on 0x91 and never reads the assigned
				// byte.
				HartError error = SendCommand(0x91, null);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}
	}
}
