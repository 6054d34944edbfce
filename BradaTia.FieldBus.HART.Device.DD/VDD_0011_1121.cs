/*
 * Pressure-transmitter variant that performs all trim writes with command 0xAB (171). Each trim
 * setter sends a two-byte code, high byte first, then the four bytes from Hart.FloatToBytes:
 * 0x004C for the low point and 0x0053 for the high point. Restore sends a code plus a password
 * instead. Any result other than null or NoError is thrown as a HartException.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0011_1121 : HartPresureTransmitterDevice
    {
		public VDD_0011_1121(Hart hart, UniqueIdentifier uniqIdentifier)
			: base(hart, uniqIdentifier)
		{
			// Registers the single 0xAB reply handler, which reports NoError without reading the
			// frame.
			SensorTrimCommandParsers[0xAB] = new CommandParserHandler(Command171_Parser);
		}

		public HartError Command171_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}

		/// <summary>
		/// 0MPA 标准表压力输入
		/// </summary>
		public override float LowTrimPoint
		{
			get
			{
				return base.LowTrimPoint;
			}
			set
			{
				UInt16 writeVariableCode = 0x004C;

				// The payload is six bytes: 0x004C becomes 0x00, 0x4C in bytes 0-1, and the float
				// fills bytes 2-5.
				byte[] charBuff = new byte[6];
				charBuff[0] = (byte)(writeVariableCode >> 8);
				charBuff[1] = (byte)(writeVariableCode);
				Array.Copy((Array)Hart.FloatToBytes(value), 0, (Array)charBuff, 2, 4);

				HartError error = SendCommand(0xAB, charBuff);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}

		/// <summary>
		/// 0.600000 MPA
		/// </summary>
		public override float HighTrimPoint
		{
			get
			{
				return base.HighTrimPoint;
			}
			set
			{
				UInt16 writeVariableCode = 0x0053;

				// Same layout as the low point, with 0x0053 split into 0x00, 0x53.
				byte[] charBuff = new byte[6];
				charBuff[0] = (byte)(writeVariableCode >> 8);
				charBuff[1] = (byte)(writeVariableCode);
				Array.Copy((Array)Hart.FloatToBytes(value), 0, (Array)charBuff, 2, 4);

				HartError error = SendCommand(0xAB, charBuff);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}


		public override byte TrimRestore
		{
			set
			{
				UInt16 writeVariableCode = 0x0081;//初始化调整数据
				UInt16 password = 0x1EB8; //如果密码错了就写不进去了。
				// The payload is four bytes with no float: 0x0081 as 0x00, 0x81, then the password
				// as 0x1E, 0xB8. This code differs from the 157 that other variants send. The
				// assigned byte value is unused.
				byte[] charBuff = new byte[4];
				charBuff[0] = (byte)(writeVariableCode >> 8);
				charBuff[1] = (byte)(writeVariableCode);
				charBuff[2] = (byte)(password >> 8);
				charBuff[3] = (byte)(password);
				HartError error = SendCommand(0xAB, charBuff);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}
	}
}
