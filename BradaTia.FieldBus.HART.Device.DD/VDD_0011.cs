/*
 * Pressure-transmitter device variant that sends its sensor trim writes as device commands 0xAD
 * (173) and 0xAF (175). Each trim setter builds a payload from a two-byte variable code, high byte
 * first, followed by the four bytes from Hart.FloatToBytes. It sends the payload through the base
 * SendCommand and throws a HartException for any result other than null or NoError.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0011 : HartPresureTransmitterDevice
    {
		public VDD_0011(Hart hart, UniqueIdentifier uniqIdentifier)
			: base(hart, uniqIdentifier)
		{
			// Registers a reply handler for each command this class sends. Both handlers accept
			// every reply frame as NoError without reading it.
			SensorTrimCommandParsers[0xAD] = new CommandParserHandler(Command173_Parser);
			SensorTrimCommandParsers[0xAF] = new CommandParserHandler(Command175_Parser);
		}

		public HartError Command173_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}

		public HartError Command175_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}

		/// <summary>
		/// 量程调整（DP 表压输入）
		/// </summary>
		public override float LowTrimPoint
		{
			get
			{
				return base.LowTrimPoint;
			}
			set
			{
				UInt16 writeVariableCode = 0x004D; //量程调整（DP 表压输入）

				// The payload is six bytes. Bytes 0-1 hold the code, so 0x004D becomes 0x00, 0x4D,
				// and bytes 2-5 hold the float in the byte order Hart.FloatToBytes returns.
				byte[] charBuff = new byte[6];
				charBuff[0] = (byte)(writeVariableCode >> 8);
				charBuff[1] = (byte)(writeVariableCode);
				Array.Copy((Array)Hart.FloatToBytes(value), 0, (Array)charBuff, 2, 4);

				HartError error = SendCommand(0xAD, charBuff);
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

				byte[] charBuff = new byte[6];
				charBuff[0] = (byte)(writeVariableCode >> 8);
				charBuff[1] = (byte)(writeVariableCode);
				Array.Copy((Array)Hart.FloatToBytes(value), 0, (Array)charBuff, 2, 4);

				// The high point goes out on 0xAF and the low point on 0xAD, so each one relies on
				// its own parser entry from the constructor.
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
				// This payload is four bytes with no float: code 157 (0x009D) as 0x00, 0x9D, then
				// the password as 0x1E, 0xB8. The assigned byte value is not used.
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
