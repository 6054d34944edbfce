/*
 * Adapts the pressure transmitter base class to a device that trims the sensor with command 193
 * for the low point, 192 for the high point and 189 to restore. The constructor registers a parser
 * for each of these commands, and every parser accepts any reply as NoError. Each setter sends its
 * command and throws HartException on error. The getters return the base values, but these setters
 * never write to the base.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
	public class VDD_001A_01:HartPresureTransmitterDevice
	{
		public VDD_001A_01(Hart hart, UniqueIdentifier uniqIdentifier):base(hart, uniqIdentifier)
		{
			base.SensorTrimCommandParsers[192] = new CommandParserHandler(Command192_Parser);
			base.SensorTrimCommandParsers[193] = new CommandParserHandler(Command193_Parser);
			base.SensorTrimCommandParsers[189] = new CommandParserHandler(Command189_Parser);
		}

		/// <param name="rcvFrame"></param>
		/// <returns></returns>
		public HartError Command192_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}
		
		public HartError Command193_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}

		public HartError Command189_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}

		/// <summary>
		/// 传感器微调低点值 (FLOAT) <br />信号的下边界，加进程变量应用中，当过程中的实测值超过微调下边界时发一个高信号
		/// </summary>
		public override float LowTrimPoint
		{
			get
			{
				return base.LowTrimPoint;
			}
			set
			{
				//PV单位代码(Enum Unit,1 Byte)+新的低点值(FLOAT) 命令：193#
				//正常情况下返回：PV单位代码(Enum Unit,1 Byte)+新的低点值(FLOAT) 
				byte[] bytes = new byte[0x05];
				// Request layout: byte 0 holds the current iPV_Unit_Code value, and bytes 1 to 4
				// hold the four bytes that Hart.FloatToBytes produces for the new value.
				bytes.SetValue(this.iPV_Unit_Code.Value, 0);			//PV单位代码(Enum Unit,1 Byte)
				Array.Copy(Hart.FloatToBytes(value), 0, bytes, 1, 4);	//新的低点值(FLOAT)4个new byte
				HartError error = base.SendCommand(193,bytes);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}

		/// <summary>
		/// 传感器微调高点值 (FLOAT).
		/// </summary>
		public override float HighTrimPoint
		{
			get
			{
				return base.HighTrimPoint;
			}
			set
			{
				//PV单位代码(Enum Unit,1 Byte)+新的高点值(FLOAT) 命令：192#
				//正常情况下返回：PV单位代码(Enum Unit,1 Byte)+新的高点值(FLOAT) 
				byte[] bytes = new byte[0x05];
				bytes.SetValue(this.iPV_Unit_Code.Value, 0);			//PV单位代码(Enum Unit,1 Byte)
				Array.Copy(Hart.FloatToBytes(value), 0, bytes, 1, 4);	//新的高点值(FLOAT)4个new byte
				HartError error = base.SendCommand(192, bytes);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}

		public override byte TrimRestore
		{
			set
			{
				//命令：189#
				//正常情况下返回：ACK 
				HartError error = base.SendCommand(189,null);
				// Command 189 carries no data bytes, and any error it reports is rethrown as
				// HartException.
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}
	}
}
