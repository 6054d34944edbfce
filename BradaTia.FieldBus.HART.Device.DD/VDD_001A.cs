/*
 * Adapts the pressure transmitter base class to a device that uses commands 134 and 140 for sensor
 * trim. The constructor registers a reply parser for each command, and both parsers return NoError
 * without reading the frame. Each trim setter sends its command, turns any error into a
 * HartException, and only then defers to the base.
 */
namespace BradaTia.FieldBus.HART.Device.DD
{
	/// <summary>
	/// 1601 HSS压力变送器
	/// </summary>
	public class VDD_001A:HartPresureTransmitterDevice
	{
		public VDD_001A(Hart hart, UniqueIdentifier uniqIdentifier):base(hart, uniqIdentifier)
		{
			//向基类中增加关于传感器微调的命令解析函数
			base.SensorTrimCommandParsers[134] = new CommandParserHandler(Command134_Parser);
			base.SensorTrimCommandParsers[140] = new CommandParserHandler(Command140_Parser);
		}

		public HartError Command134_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}
		
		public HartError Command140_Parser(HartFrame rcvFrame)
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
				// Command 140 is sent with no data bytes for both the low and the high trim point.
				// The new value reaches the base setter only after the device reports no error, so
				// a failed command leaves the base value unchanged.
				HartError error = base.SendCommand(140,null);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
				base.LowTrimPoint = value;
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
				HartError error = base.SendCommand(140,null);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
				base.HighTrimPoint = value;
			}
		}

		public override byte TrimRestore
		{
			set
			{
				HartError error = base.SendCommand((byte)134,null);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}
	}
}
