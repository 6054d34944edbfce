using System;
using BradaTia.Instrument.Controllers;
using BradaTia.Pressure;
using BradaTia.Profile;
using BradaTia.Windows.Forms;
using Dalrafen.Extensions.ZeroReturner;
using Devices;
using Xunit;

/// <summary>The stand-in controller with an external 0..700 kPa module online.</summary>
public class ExternalHost : Host
{
	public ExternalHost() : base(new ControllerDevice("SPMM", PressureType.Gauge, true))
	{
	}
}

static class DigitalOutput
{
	/// <summary>Output 2, which the separator and the zero returner drive, as the controller reports it (-1: no answer).</summary>
	public static int Two()
	{
		int value;
		return Controller.Entity.doGetStatus(2, out value) ? value : -1;
	}
}

[Collection("COM4")]
public class SeparatorTests : IClassFixture<Host>
{
	readonly Host host;

	public SeparatorTests(Host host)
	{
		this.host = host;
	}

	[Fact]
	public void AVentFromPressureOpensTheSeparatorNearZeroAndClosesItOnceVented()
	{
		host.ControlTo(1f);
		Assert.Equal(0, DigitalOutput.Two());
		host.Tap("btnVent_Click");
		Assert.True(Ptys.Within(3000, () => DigitalOutput.Two() == 1));
		Assert.InRange(Controller.Entity.Livedata.Pressure, 0f, 120f);
		Assert.True(Ptys.Within(3000, () => DigitalOutput.Two() == 0 && Controller.Entity.Pressure == 0f));
	}
}

[Collection("COM4")]
public class ZeroReturnerTests : IClassFixture<ExternalHost>
{
	readonly Host host;

	public ZeroReturnerTests(ExternalHost host)
	{
		this.host = host;
	}

	[Fact]
	public void ControlledLowWithTheExternalModuleOnlineOpensTheOutputUntilControlEnds()
	{
		Assert.True(Controller.Entity.ExternalModule.IsOnline);
		host.ControlTo(0.03f);
		Assert.True(Ptys.Within(4000, () => DigitalOutput.Two() == 1));
		host.Tap("btnMeasure_Click");
		Assert.True(Ptys.Within(2000, () => DigitalOutput.Two() == 0));
	}

	[Fact]
	public void WithTheZeroReturnerOffInDOConfigTheOutputStaysClosed()
	{
		var config = new iProfile(ApplicationEx.StartupPath + "\\Profile\\DO.config");
		try
		{
			config.SetValue("DO3", "ZeroReturnerEnabled", "OFF");
			config.Save();
			ZeroReturner.Entity.Load();
			host.ControlTo(0.03f);
			Assert.False(Ptys.Within(3000, () => DigitalOutput.Two() == 1));
		}
		finally
		{
			host.Tap("btnMeasure_Click");
			ZeroReturner.Entity.Enabled = true;
		}
	}
}
