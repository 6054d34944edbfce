/*
 * Adapts the pressure transmitter base class to a device whose only trim override is TrimRestore.
 * TrimRestore sends command 134 with no data and throws HartException on error, and the registered
 * parser accepts any reply.
 */
namespace BradaTia.FieldBus.HART.Device.DD
{
	public class VDD_001A_03:HartPresureTransmitterDevice
	{
		public VDD_001A_03(Hart hart, UniqueIdentifier uniqIdentifier):base(hart, uniqIdentifier)
		{
			//向基类中增加关于传感器微调的命令解析函数
			base.SensorTrimCommandParsers[134] = new CommandParserHandler(Command134_Parser);
		}

		public HartError Command134_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}

		public override byte TrimRestore
		{
			set
			{
				HartError error = base.SendCommand(134,null);
				if (!HartError.IsNullOrNoError(error))
					throw new HartException(error);
			}
		}
	}
}
