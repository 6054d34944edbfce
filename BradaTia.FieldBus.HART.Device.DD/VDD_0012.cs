/*
 * Writing the low or high trim point sends HART command 144 or 145 with the current PV unit code
 * and the value, and setting TrimRestore sends command 139 with no data. The constructor registers
 * a reply parser for each of these commands, and each parser returns NoError without reading the
 * frame.
 */
using System;

namespace BradaTia.FieldBus.HART.Device.DD
{
	public class VDD_0012 : HartPresureTransmitterDevice
	{
		public VDD_0012(Hart hart, UniqueIdentifier uniqIdentifier)
			: base(hart, uniqIdentifier)
		{
			// Parser keys match the command numbers the setters below send.
			SensorTrimCommandParsers[145] = Command145_Parser;
			SensorTrimCommandParsers[144] = Command144_Parser;
			SensorTrimCommandParsers[139] = Command139_Parser;
		}

		public HartError Command144_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}

		public HartError Command145_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}

		public HartError Command139_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}

		public override float LowTrimPoint
		{
			get
			{
				return base.LowTrimPoint;
			}
			set
			{
				// Byte 0 holds the PV unit code and bytes 1–4 hold the four bytes from
				// Hart.FloatToBytes.
				var cmdData = new byte[5];
				cmdData[0] = iPV_Unit_Code.Value;
				Array.Copy(Hart.FloatToBytes(value), 0, cmdData, 1, 4);
				var err = SendCommand(144, cmdData);
				// Any error that is neither null nor NoError is thrown as a HartException.
				if (!HartError.IsNullOrNoError(err)) throw new HartException(err);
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
				var cmdData = new byte[5];
				cmdData[0] = iPV_Unit_Code.Value;
				Array.Copy(Hart.FloatToBytes(value), 0, cmdData, 1, 4);
				var err = SendCommand(145, cmdData);
				if (!HartError.IsNullOrNoError(err)) throw new HartException(err);
			}
		}

		public override byte TrimRestore
		{
			set
			{
				// The assigned value is ignored, so any assignment sends the restore command.
				var err = SendCommand(139, null);
				if (!HartError.IsNullOrNoError(err)) throw new HartException(err);
			}
		}
	}
}
