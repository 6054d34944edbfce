using System;
using BradaTia.Instrument.Multimeters;
using Devices;
using Xunit;

/// <summary>
/// The board stand-in on a COM1 pty pair, for the one Multimeter.Entity of the process, which
/// keeps COM1 open: made at first use and kept until the process ends.
/// </summary>
static class Board
{
	static BoardDevice device;

	public static BoardDevice Device
	{
		get
		{
			lock (typeof(Board))
			{
				if (device == null)
				{
					new Ptys("COM1").EndWithProcess();
					device = new BoardDevice();
					device.Serve("COM1.peer");
				}
				return device;
			}
		}
	}
}

public class MultimeterTests
{
	readonly BoardDevice board = Board.Device;
	readonly Multimeter dmm = Multimeter.Entity;

	public MultimeterTests()
	{
		dmm.PollingInterval = 50;
	}


	[Fact]
	public void AChosenModeIsReadFromTheBoardAndAnUnknownOneRefused()
	{
		Assert.True(dmm.Enabled);
		MeasuringMission changed = null;
		dmm.OnMeasurementChanged += (s, m) => changed = m;
		board.LoopCurrent = 12.5f;
		Assert.True(dmm.SetMeasurement(MeasuringMode.mA));
		Assert.Equal(MeasuringMode.mA, changed.Mode);
		Assert.True(Ptys.Within(2000, () => dmm.PVText == "12.5000"));
		Assert.Equal("mA", dmm.Mission.UnitName);

		Assert.False(dmm.SetMeasurement(MeasuringMode.Manometer));
		Assert.Equal(MeasuringMode.mA, dmm.Mission.Mode);
	}

	[Fact]
	public void TheLoopSupplyAndRoutingAreSwitchedOnTheBoard()
	{
		Assert.True(dmm.Set24VStatus(Multimeter.DC24V.On24V));
		Assert.True(dmm.SetBusConnectionMode(Multimeter.BusConnectMode.External));
		Assert.Equal((byte)Multimeter.DC24V.On24V, board.Supply24V);
		Assert.Equal(Multimeter.BusConnectMode.External, dmm.BusConnectionMode);
		Assert.True(dmm.Set24VStatus(Multimeter.DC24V.OFF));
		Assert.Equal(Multimeter.DC24V.Off24V, dmm.DC24VStatus);
		Assert.Equal((byte)Multimeter.DC24V.Off24V, board.Supply24V);
		// The loop back to the meter's own input (routed to the HART transmitter, it reads that).
		Assert.True(dmm.SetBusConnectionMode(Multimeter.BusConnectMode.Normal));
	}

	[Fact]
	public void AReadingBeyondTheAlarmLimitIsTold()
	{
		bool? overrange = null;
		dmm.OnMeasureValueOverranged += (s, o) => overrange = o;
		Assert.True(dmm.SetMeasurement(MeasuringMode.mA));
		board.LoopCurrent = 35f;
		Assert.True(Ptys.Within(2000, () => overrange == true));
		board.LoopCurrent = 4f;
		Assert.True(Ptys.Within(2000, () => overrange == false));
	}
}
