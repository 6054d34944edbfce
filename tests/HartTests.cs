using System.Collections.Generic;
using Devices;
using System.Linq;
using System.Text;
using BradaTia.FieldBus.HART;
using BradaTia.FieldBus.HART.DataLink;
using BradaTia.FieldBus.HART.Device;
using Xunit;

public class HartTests
{
	/// <summary>
	/// A loop with one device (expanded type 0xE0CC, id 0x123456) that answers commands 0, 3 and
	/// 13 with the frames a device sends, and any other command with response code 64.
	/// </summary>
	public class DeviceLink : HartDataLink
	{
		public readonly List<ushort> Channels = new List<ushort>();

		static readonly Dictionary<byte, byte[]> replies = new Dictionary<byte, byte[]>
		{
			{ 0, new byte[] { 254, 0xE0, 0xCC, 5, 7, 1, 2, 0x08, 0, 0x12, 0x34, 0x56 } },
			// 12 mA, then the PV 12.5 in kPa (unit 12).
			{ 3, new byte[] { 0x41, 0x40, 0, 0, 12, 0x41, 0x48, 0, 0 } },
			{ 13, PackedASCII.Encode("PT-101", 8).Concat(PackedASCII.Encode("", 16)).Concat(new byte[] { 1, 2, 124 }).ToArray() },
		};

		public override bool Initialize() { return true; }
		public override HartError GetBurstFrame(HartFrame frame) { return HartError.NoBurstFrameError(); }
		public override HartError SendFrame(HartFrame frame, byte retries, int emptyCount) { return SendFrame(frame, 0, retries, emptyCount); }

		public override HartError SendFrame(HartFrame frame, ushort channel, byte retries, int emptyCount)
		{
			Channels.Add(channel);
			byte[] data;
			bool known = replies.TryGetValue(frame.Command, out data);
			data = data ?? new byte[0];
			var reply = new HartFrame
			{
				Preambles = 5,
				Delimiter = (byte)(frame.Delimiter | 0x04),
				Address = frame.Address,
				Command = frame.Command,
				Status = new byte[] { (byte)(known ? 0 : 64), 0 },
				Data = data,
				ByteCount = (byte)(2 + data.Length),
			};
			byte[] bytes = new byte[] { 0x00 }.Concat(reply.ToBuffer()).ToArray();
			return OnDataReceived(bytes, 0, bytes.Length, frame);
		}
	}

	[Fact]
	public void PackedAsciiPacksFourCharactersIntoThreeBytes()
	{
		Assert.Equal(new byte[] { 0x04, 0x20, 0xC4 }, PackedASCII.Encode("abcd", 4));
		byte[] packed = PackedASCII.Encode("pt-101", 8);
		Assert.Equal(6, packed.Length);
		Assert.Equal("PT-101  ", Encoding.ASCII.GetString(PackedASCII.Decode(packed, 0, 6)));
	}

	[Fact]
	public void PollingFindsTheDeviceAndItsRepliesReachIt()
	{
		Hart hart = Hart.GetInstance<DeviceLink>(null);
		try
		{
			HartUniversalDevice device = hart.StartPolling(2, 0);
			Assert.Equal("Elemer AIR-30H", device.DeviceType);
			// The long address leaves out the master and burst bits.
			Assert.Equal(new byte[] { 0x20, 0xCC, 0x12, 0x34, 0x56 }, device.IdentifierInfo.UniqueAddress);
			Assert.Equal(12.5f, device.PV);
			Assert.Equal("kPa", device.PVUnit);
			Assert.Equal("PT-101  ", device.Tag);
			Assert.Throws<HartException>(() => device.Message);
			// Polling again gives the same device; every frame went out on its loop.
			Assert.Same(device, hart.StartPolling(2, 0));
			Assert.Single(hart.Devices);
			Assert.All(((DeviceLink)hart.DataLink).Channels, c => Assert.Equal(2, c));
		}
		finally
		{
			hart.Dispose();
		}
	}
}

/// <summary>
/// The HART stack on the board stand-in's modem (CPPIDataLink, COM1) with its transmitter on
/// loop channel 0 at polling address 0.
/// </summary>
public class HartDeviceTests : System.IDisposable
{
	readonly HartDevice transmitter = Board.Device.Transmitter = new HartDevice();
	readonly Hart hart = Hart.GetInstance<CPPIDataLink>(null);

	public HartDeviceTests()
	{
		Assert.True(hart.Initialize());
	}

	public void Dispose()
	{
		hart.Dispose();
	}

	static float PV(HartUniversalDevice device)
	{
		float pv;
		Assert.True(HartError.IsNullOrNoError(device.ReadPV(true, out pv)));
		return pv;
	}

	HartCommonDevice Connect()
	{
		Assert.NotNull(hart.StartPolling(0));
		return (HartCommonDevice)hart.ConnectToDeviceDescription(0);
	}

	[Fact]
	public void PollingFindsTheTransmitterAtItsAddressOnlyAndReadsItsPV()
	{
		Assert.Null(hart.StartPolling(1));
		HartUniversalDevice device = hart.StartPolling(0);
		Assert.Equal("Rosemount", device.Manufacturer);
		Assert.Equal(new byte[] { 0x26, 0x01, 0x0A, 0x1B, 0x2C }, device.IdentifierInfo.UniqueAddress);
		transmitter.Pressure = 300f;
		Assert.Equal(300f, PV(device));
		Assert.Equal("kPa", device.PVUnit);
		Assert.Equal(4f + 16f * 0.3f, device.Current, 4);
	}

	[Fact]
	public void TheTagWrittenIsReadBack()
	{
		Assert.NotNull(hart.StartPolling(0));
		HartUniversalDevice device = hart.ConnectToDefaultDeviceDescription(0);
		Assert.Equal(typeof(HartCommonDevice), device.GetType());
		Assert.NotNull(device.DeviceDescription.SelectSingleNode("/DD/Node[@usage='UI' and @label='Process']/Node[@property='PV']"));
		Assert.Equal("LOOP 1          ", device.Descriptor);
		device.Tag = "pt-7";
		hart.ClearAllConnectedDevices();
		Assert.Equal("PT-7    ", hart.StartPolling(0).Tag);
	}

	[Fact]
	public void AReRangeMovesTheRangeAndTheLoopCurrentAndASpanBeyondTheSensorIsRefused()
	{
		HartCommonDevice device = Connect();
		transmitter.Pressure = 300f;
		Assert.Equal(12, device.PVUnitCode);
		Assert.True(HartError.IsNullOrNoError(device.WriteRange(7, 0f, 6f)));
		Assert.Equal(6f, device.URV);
		Assert.Equal(4f + 16f * 0.5f, device.Current, 4);

		HartError refused = device.WriteRange(7, 0f, 25f);
		Assert.Equal(HartErrorCode.CommandError, refused.ErrorCode);
		Assert.False(refused.IsWarning);
		HartException warned = Assert.Throws<HartException>(() => device.URV = 5f);
		Assert.True(warned.Error.IsWarning);
		// Taken: 300 kPa is far above the new range, the current saturates.
		Assert.Equal(20.5f, transmitter.Current);
	}

	[Fact]
	public void TheLoopCurrentIsFlaggedFixedUntilTheDeviceLeavesFixedMode()
	{
		HartCommonDevice device = Connect();
		device.FixedCurrent = 12f;
		Assert.Equal(new object[] { 12f, (byte)1 }, new object[] { transmitter.Current, device.iFixed_Current_Flag.Value });
		device.ExitFixedCurrent = true;
		Assert.Equal(0, device.iFixed_Current_Flag.Value);
	}

	[Fact]
	public void ASensorTrimGoesThroughTheDriverOfTheDeviceDescription()
	{
		var device = (BradaTia.FieldBus.HART.Device.DD.VDD_0026_82)Connect();
		Assert.Same(device, hart.OnlineDevice);
		Assert.Equal("PT-001  ", device.Tag);
		transmitter.Pressure = 0f;
		Assert.Equal(12, device.PVUnitCode);
		device.LowTrimPoint = 1f;
		Assert.Equal(1f, PV(device));
		transmitter.Pressure = 500f;
		device.HighTrimPoint = 499f;
		Assert.Equal(499f, PV(device));
		device.TrimRestore = 1;
		Assert.Equal(500f, PV(device));
	}

	[Fact]
	public void ARawRequestIsForwardedAndItsReplyGivenBackUnparsed()
	{
		byte[] reply;
		Assert.True(HartError.IsNullOrNoError(((CPPIDataLink)hart.DataLink).ForwardHARTCmd(new HartFrame(0).ToBuffer(), out reply, 2, 8)));
		Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x06, 0x00, 0, 14, 0, 0, 254, 0x26, 0x01 }, reply.Take(14).ToArray());
		Assert.Equal(HartErrorCode.NoResponse, ((CPPIDataLink)hart.DataLink).ForwardHARTCmd(new HartFrame(4).ToBuffer(), out reply, 2, 8).ErrorCode);
	}

	[Fact]
	public void AnUnknownCommandIsACommandErrorAndAGarbledReplyIsNoFrame()
	{
		HartUniversalDevice device = hart.StartPolling(0);
		Assert.Equal(HartErrorCode.NoDevice_Or_InValidCmd, device.SendCommand(200, null).ErrorCode);
		Assert.Null(hart.ConnectToDeviceDescription(3));
		transmitter.Garbled = true;
		Assert.Equal(HartErrorCode.FrameParse, device.SendCommand(1, null).ErrorCode);
		Assert.Throws<HartException>(() => device.Tag);
	}
}
