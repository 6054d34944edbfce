/*
 * Pressure-transmitter variant that sends every trim operation as command 0xAF (175). Low and high
 * trim setters pack a two-byte code, high byte first (0x0048 for low, 0x004A for high), followed
 * by four bytes from Hart.FloatToBytes. Restore instead sends code 157 with a two-byte password.
 * Any result other than null or NoError is thrown as a HartException.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0011_2 : HartPresureTransmitterDevice
    {
		public VDD_0011_2(Hart hart, UniqueIdentifier uniqIdentifier)
			: base(hart, uniqIdentifier)
		{
			// The single registered parser treats every 0xAF reply as NoError without reading it.
			SensorTrimCommandParsers[0xAF] = new CommandParserHandler(Command175_Parser);
		}

		public HartError Command175_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}

		/// <summary>
		/// 0.600000 MPA
		/// </summary>
		public override float LowTrimPoint
		{
			get
			{
				return base.LowTrimPoint;
			}
			set
			{
				UInt16 writeVariableCode = 0x0048;

				// The payload is six bytes: 0x0048 becomes 0x00, 0x48 in bytes 0-1, and the float
				// occupies bytes 2-5.
				byte[] charBuff = new byte[6];
				charBuff[0] = (byte)(writeVariableCode >> 8);
				charBuff[1] = (byte)(writeVariableCode);
				Array.Copy((Array)Hart.FloatToBytes(value), 0, (Array)charBuff, 2, 4);

				HartError error = SendCommand(0xAF, charBuff);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}


		public override float HighTrimPoint
		{
			get
			{
				return base.HighTrimPoint;
			}
			set
			{
				UInt16 writeVariableCode = 0x004A;

				// Same layout, with 0x004A split into 0x00, 0x4A.
				byte[] charBuff = new byte[6];
				charBuff[0] = (byte)(writeVariableCode >> 8);
				charBuff[1] = (byte)(writeVariableCode);
				Array.Copy((Array)Hart.FloatToBytes(value), 0, (Array)charBuff, 2, 4);

				HartError error = SendCommand(0xAF, charBuff);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}


		public override byte TrimRestore
		{
			set
			{
				UInt16 writeVariableCode = 157;//初始化调整数据
				UInt16 password = 0x1EB8; //如果密码错了就写不进去了。
				// The payload is four bytes: 157 (0x009D) as 0x00, 0x9D, then the password as
				// 0x1E, 0xB8. The assigned byte value is ignored.
				byte[] charBuff = new byte[4];
				charBuff[0] = (byte)(writeVariableCode >> 8);
				charBuff[1] = (byte)(writeVariableCode);
				charBuff[2] = (byte)(password >> 8);
				charBuff[3] = (byte)(password);
				HartError error = SendCommand(0xAF, charBuff);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}
	}
}
