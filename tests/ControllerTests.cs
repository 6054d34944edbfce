using System;
using System.Linq;
using System.Threading;
using BradaTia.Instrument.Controllers;
using BradaTia.Instrument.PressureModules;
using BradaTia.Pressure;
using Devices;
using Xunit;

// The controller driver against the stand-in device on real ptys. Controller.Entity is one per
// process, so every test makes its own port pair and device, and Dispose clears the Entity.
[Collection("COM4")]
public class ControllerTests : IDisposable
{
	readonly Ptys ptys = new Ptys("COM4");
	readonly Controller controller;

	public ControllerTests()
	{
		new ControllerDevice().Serve("COM4.peer");
		controller = Controller.Entity;
		try { Assert.True(controller.Initialize(false)); }
		catch { Dispose(); throw; }
	}

	public void Dispose()
	{
		controller.Dispose();
		ptys.Dispose();
	}


	[Fact]
	public void EntityProbesTheControllerAndInitializeReadsItsModules()
	{
		Assert.IsType<ControllerSupply>(controller);
		Assert.Equal(new object[] { Drivings.Supply, Categories.SPMM, 2 }, new object[] { controller.Driving, controller.Category, controller.FwVersion.Major });
		Assert.Equal("SPMM260001", controller.SerialNumber);
		Assert.True(controller.InternalModule.IsOnline && controller.BarometerModule.IsOnline);
		Assert.False(controller.ExternalModule.IsOnline);
		Assert.Same(controller.InternalModule, controller.ControllingModule);
		Assert.Equal(new object[] { 0f, 2f, "MPa", PressureType.Gauge, "M260101" }, new object[] { controller.InternalModule.LRV, controller.InternalModule.URV, controller.InternalModule.PressureUnit.Name, controller.InternalModule.Type, controller.InternalModule.SerialNumber });
		Assert.Equal(101.325f, controller.AtmospherekPa, 3);
		Assert.Equal(ControlStatus.Vent, controller.Status);
	}

	[Fact]
	public void ControllingReachesTheTargetAndReportsStable()
	{
		controller.PollingInterval = 100;
		controller.Start();
		var stabled = new ManualResetEvent(false);
		bool seenUnstable = false;
		controller.OnPressureStabledChanged += (sender, stable) => { if (!stable) seenUnstable = true; else if (seenUnstable) stabled.Set(); };

		Assert.True(controller.SetTargetPressure(0.3f));
		Assert.True(controller.SetControl());
		Assert.True(stabled.WaitOne(3000));
		Assert.Equal(ControlStatus.Control, controller.Status);
		Assert.Equal(0.3f, controller.Pressure, 5);
		Assert.Equal(0.3f, controller.TargetPressure);
	}

	[Fact]
	public void VentBringsThePressureToZero()
	{
		controller.PollingInterval = 100;
		controller.Start();
		Assert.True(controller.SetTargetPressure(0.2f) && controller.SetControl());
		Assert.True(Ptys.Within(2000, () => controller.IsStabled && controller.Pressure > 0.19f));

		Assert.True(controller.Vent());
		Assert.True(Ptys.Within(2000, () => controller.Status == ControlStatus.Vent && controller.Pressure == 0f));
		Assert.Equal(0f, controller.TargetPressure);
	}

	[Fact]
	public void AHeadCorrectedTargetInMegapascalsIsCorrectedForItsPressureInKilopascals()
	{
		// 10 kPa of head at 101.325 kPa, scaled by the absolute pressure: 0.3 MPa gauge at an
		// atmosphere of 101.325 kPa is sent as 300 + 401.325 / 101.325 * 10 kPa.
		controller.HeadCorrection = new HeadCorrection { Enabled = true, Correction = 10000 };
		controller.PollingInterval = 100;
		controller.Start();
		Assert.True(controller.SetTargetPressure(0.3f) && controller.SetControl());
		Assert.True(Ptys.Within(5000, () => controller.IsStabled && Math.Abs(controller.Livedata.Pressure - 339.608f) < 0.01f), controller.Livedata.Pressure.ToString());
	}

	[Fact]
	public void TheRangesOfAMultiRangeModuleAreListedOnTheGaugeScaleOfTheDisplay()
	{
		// Absolute 100 ~ 300 kPa is gauge 0 ~ 200 kPa, shown in the display's MPa.
		var absolute = new RangeInfo(100f, 300f, (byte)PressureUnits.GetUnitByName("kPa").Guid, PressureType.Absolute);
		using (var form = new MulipModuleRangeSelectForm(new[] { absolute }))
			Assert.Equal(new[] { "Auto", "(0 ~ 0.2)MPa" }, Ui.Get<BradaTia.Windows.Forms.ucRadioButtonList>(form, "ucRadioButtons1").Texts.Take(2));
	}

	[Fact]
	public void ATargetOutsideTheModuleRangeIsRefused()
	{
		Assert.True(controller.SetTargetPressure(1.5f));
		Assert.False(controller.SetTargetPressure(3f));
		Assert.Equal(ControllerDevice.OutOfRange, controller.ErrorCode);
		Assert.Equal(1.5f, controller.TargetPressure);
	}
}
