using System.Linq;
using BradaTia.FieldBus.Profibus;
using BradaTia.FieldBus.Profibus.Devices;
using Devices;
using Xunit;

/// <summary>
/// The Profibus PA stack on the board stand-in's PA module (COM1) and its transmitter at station
/// address 126, with the device description Devices\PA\1234.xml.
/// </summary>
public class PaTests
{
	readonly PaModule module = Board.Device.Pa;
	readonly PA pa = PA.GetInstance();

	public PaTests()
	{
		Assert.True(pa.Initialize());
	}

	/// <summary>Searches the whole segment, configures and connects what it found.</summary>
	Device Connect()
	{
		Assert.Equal(1, pa.SearchDevices());
		byte address = pa.ConnectingDevices.Keys.Single();
		Assert.True(pa.ConfigDevice(address));
		Assert.True(pa.ConnectToDevice(address));
		Assert.True(pa.OnlineDevice.LoadDeviceDescription());
		return pa.OnlineDevice;
	}

	[Fact]
	public void SearchingFindsTheDeviceAtItsAddressOnly()
	{
		Assert.Equal(1, pa.SearchDevices(100, 126));
		Assert.True(pa.ConfigDevice(126));
		Device device = pa.ConnectingDevices[126];
		Assert.Equal(PaDevice.IdentNumber, device.IdentNumber);
		Assert.Equal("PAPT-100", device.DeviceIdParam.ToString().Trim());
		Assert.Equal("Ronan", device.ManIdParam.ToString());

		Assert.Equal(0, pa.SearchDevices(1, 125));
		Assert.Empty(pa.ConnectingDevices);
		Assert.False(pa.ConfigDevice(5));
		Assert.False(pa.ConnectToDevice(5));
	}

	[Fact]
	public void AParameterIsReadAndAWriteReadBack()
	{
		module.Device.Pressure = 250;
		Device device = Connect();
		var pv = device.FindParam("PV");
		Assert.True(PAError.IsNullOrNoError(device.ReadParam(pv)));
		Assert.Equal(250f, pv.GetValue());
		Assert.Same(device.FindParam("PV_UNIT"), pv.UnitParam);
		Assert.Equal("kPa", pv.UnitParam.ToString());

		try
		{
			Assert.True(PAError.IsNullOrNoError(device.WriteParam(pv.UnitParam, 1137)));
			Assert.False(pv.IsGood);
			Assert.True(PAError.IsNullOrNoError(device.ReadParam(pv.UnitParam)));
			Assert.Equal("bar", pv.UnitParam.ToString());
			Assert.True(PAError.IsNullOrNoError(device.ReadParam(pv)));
			Assert.Equal("2.500", pv.ToString());
		}
		finally
		{
			device.WriteParam(pv.UnitParam, 1133);
		}
	}

	[Fact]
	public void TheStationAddressChangesOnTheBusAndInTheList()
	{
		Device device = Connect();
		var address = device.FindParam("ADDRESS");
		try
		{
			Assert.True(PAError.IsNullOrNoError(device.WriteParam(address, 20)));
			Assert.Equal(20, module.Device.Address);
			Assert.Same(device, pa.ConnectingDevices[20]);
			Assert.Equal(20, pa.ConnectingDevices.Keys.Single(a => pa.ConnectingDevices[a] != null));

			// The bus error comes out of the property the parameter writes.
			PAError refused = device.WriteParam(address, 127);
			Assert.Equal("Error_PAResponse_BusBoard_App_InvalidParameter", refused.Message);
			Assert.Equal((byte)20, address.GetValue());
		}
		finally
		{
			module.Device.Address = 126;
		}
	}

	[Fact]
	public void AWriteOfAReadOnlyParameterGivesTheDevicesError()
	{
		Device device = Connect();
		PAError error = device.WriteParam(device.FindParam("PV"), 1.5);
		Assert.Equal(PAErrorCode.PAResponse, error.ErrorCode);
		Assert.Equal("Error_PAResponse_DPV1_Access_AccessDenied", error.Message);
	}
}
