/*
 * Maps the base device's sensor trim settings onto commands 229, 228 and 223. Each setter packs a
 * payload, sends it through base.SendCommand and throws HartException unless the error is null or
 * NoError. The constructor registers a parser per command number, each returning NoError without
 * reading the frame.
 */
using System;
using BradaTia.FieldBus.HART;

namespace BradaTia.FieldBus.HART.Device.DD
{
	public class VDD_003F:HartPresureTransmitterDevice
	{
		public VDD_003F(Hart hart, UniqueIdentifier uniqIdentifier)
			:base (hart, uniqIdentifier)
		{
			//SensorTrim
			//Custom Command word 228
			this.SensorTrimCommandParsers[228] = new CommandParserHandler(Command228_Parser);
			//Custom Command word 229
			this.SensorTrimCommandParsers[229] = new CommandParserHandler(Command229_Parser);
			//Custom Command word 223
			this.SensorTrimCommandParsers[223] = new CommandParserHandler(Command223_Parser);
		}

		// Custom Command word 228
		public HartError Command228_Parser(HartFrame rcvFrame)
		{
			//Receive Frame
			HartError error = HartError.NoError;
			// No field of rcvFrame is read, so any reply to this command counts as success.
			return error;
		}

		// Custom Command word 229
		public HartError Command229_Parser(HartFrame rcvFrame)
		{
			//Receive Frame
			HartError error = HartError.NoError;
			return error;
		}

		// Custom Command word 223
		public HartError Command223_Parser(HartFrame rcvFrame)
		{
			//Receive Frame
			HartError error = HartError.NoError; 
			return error;
		}		

		//Set LowTrimPoint
		public override float LowTrimPoint
		{
			set
			{						
				// Byte 0 holds the current primary variable unit code, and bytes 1 to 4 hold the
				// four bytes FloatToBytes returns for the trim value.
				byte[] data = new byte[5];
				data.SetValue(base.iPV_Unit_Code.Value,0);
				Array.Copy(Hart.FloatToBytes(value),0,data,1,4);

				HartError error = base.SendCommand(229,data);
				if(!HartError.IsNullOrNoError(error))
					throw new HartException(error);																							
			}
		}
		//Set HighTrimPoint
		public override float HighTrimPoint
		{
			set
			{						
				byte[] data = new byte[5];
				data.SetValue(base.iPV_Unit_Code.Value,0);
				Array.Copy(Hart.FloatToBytes(value),0,data,1,4);

				// Same five-byte layout as the low point, sent as 228 instead of 229.
				HartError error = base.SendCommand(228,data);
				if(!HartError.IsNullOrNoError(error))
					throw new HartException(error);																							
			}
		}

		//Restore
		public override byte TrimRestore
		{
			set
			{
				byte commID = 223;
				HartError error;
				// One byte carrying the assigned value unchanged.
				byte[] data = new byte[1];
				data[0] = value;
				error = base.SendCommand(commID,data);
				if(!HartError.IsNullOrNoError(error))
					throw new HartException(error);			
			}
		}
	}
}
