using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
	public class VDD_001A_02:HartPresureTransmitterDevice
	{
		public VDD_001A_02(Hart hart, UniqueIdentifier uniqIdentifier):base(hart, uniqIdentifier)
		{
			//向基类中增加关于传感器微调的命令解析函数
			base.SensorTrimCommandParsers[170] = new CommandParserHandler(Command170_Parser);
			base.SensorTrimCommandParsers[169] = new CommandParserHandler(Command169_Parser);
			base.SensorTrimCommandParsers[187] = new CommandParserHandler(Command187_Parser);
		}

		public HartError Command170_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}
		
		public HartError Command169_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}

		public HartError Command187_Parser(HartFrame rcvFrame)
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
				//PV单位代码(Enum Unit,1 Byte)+新的低点值(FLOAT)  命令：169#
				//正常情况下返回：PV单位代码(Enum Unit,1 Byte)+新的低点值(FLOAT)  
				byte[] bytes = new byte[0x05];
				bytes.SetValue(this.iPV_Unit_Code.Value, 0);			//PV单位代码(Enum Unit,1 Byte)
				Array.Copy(Hart.FloatToBytes(value), 0, bytes, 1, 4);	//新的低点值(FLOAT)4个new byte
				// On success nothing is written to the base. Reads still go through
				// base.LowTrimPoint.
				HartError error = base.SendCommand(169, bytes);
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
				//PV单位代码(Enum Unit,1 Byte)+新的高点值(FLOAT)  命令：170#
				//正常情况下返回：PV单位代码(Enum Unit,1 Byte)+新的高点值(FLOAT) 
				byte[] bytes = new byte[0x05];
				bytes.SetValue(this.iPV_Unit_Code.Value, 0);			//PV单位代码(Enum Unit,1 Byte)
				Array.Copy(Hart.FloatToBytes(value), 0, bytes, 1, 4);	//新的高点值(FLOAT)4个new byte
				// Any error returned for command 170 is raised as a HartException. The base high
				// point is left untouched.
				HartError error = base.SendCommand(170,bytes);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}

		public override byte TrimRestore
		{
			set
			{
				//控制类型(Enum trim_type,1 Byte)+负载类型(Enum trim_type,1 Byte)  命令：187#
				//正常情况下返回：控制类型(Enum trim_type,1 Byte)+负载类型(Enum trim_type,1 Byte)
				int command = 187;
				HartError error;
				// The payload is fixed, so the byte assigned to TrimRestore has no effect on what
				// is sent.
				byte[] bytes = {0x01,0x01};	//通道电流回路和数字信号
				// The command number is held in an int and narrowed to byte. 187 fits in a byte
				// without loss.
				error = base.SendCommand((byte)command, bytes);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}
	}
}
