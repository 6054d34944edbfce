using System.Collections.Generic;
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
