using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BradaTia.Instrument.Controllers;
using BradaTia.Pressure;
using BradaTia.Profile;
using BradaTia.Windows.Forms;
using Dalrafen.Apps.AutoStep;
using Xunit;

/// <summary>
/// AutoStep opened from the apps page of Dalrafen.exe as its Main starts it, on the stand-in
/// controller (0..2 MPa, MPa as shipped).
/// </summary>
[Collection("COM4")]
public class AutoStepTests : IClassFixture<Host>
{
	readonly Host host;
	readonly Controller controller = Controller.Entity;

	public AutoStepTests(Host host)
	{
		this.host = host;
	}

	/// <summary>The step settings the app loads on opening, 0.5 to 1.5 MPa in three points.</summary>
	internal static void Saved(runMode run, Action<StepParameter> more = null)
	{
		StepParameter p = StepParameter.Entity;
		p.RunMode = run;
		p.StepMode = stepMode.point;
		p.TravelMode = travelMode.oneway;
		p.StartPoint = 0.5f;
		p.EndPoint = 1.5f;
		p.StepNum = 3;
		p.StepTime = p.MaxStepTime = 1f;
		p.Repeats = 1;
		p.RepeatInfinite = false;
		p.PressureUnit = PressureUnits.GetUnitByGuid(2);
		p.PressureType = PressureType.Gauge;
		p.ListPointText = "";
		if (more != null)
			more(p);
		p.Save("StepParameter");
	}

	/// <summary>
	/// Taps the AutoStep button of the apps page and waits for the app's Load to end; the app stays
	/// open while the test goes on.
	/// </summary>
	uAutoStep Open()
	{
		ucButton button = host.Get(() => Ui.Get<ucPanel>(host.Form.Apps, "ucPanel1").Controls.OfType<ucButton>().Single(b => b.Tag is uAutoStep));
		var app = (uAutoStep)button.Tag;
		var loaded = new System.Threading.ManualResetEvent(false);
		EventHandler done = (sender, e) => loaded.Set();
		host.Form.BeginInvoke(new Action(() => { app.Load += done; Ui.Call(host.Form.Apps, "ub_Click", button, EventArgs.Empty); }));
		Assert.True(loaded.WaitOne(10000));
		host.Do(() => app.Load -= done);
		return app;
	}

	/// <summary>The points a run of the settings saved goes through, as the app worked them out on opening.</summary>
	internal float[] TargetPoints()
	{
		uAutoStep app = Open();
		try
		{
			return host.Get(() => Ui.Get<List<float>>(app, "targetPoints").ToArray());
		}
		finally
		{
			Exit(app);
		}
	}

	void Press(uAutoStep app, string handler)
	{
		host.Do(() => Ui.Call(app, handler, null, EventArgs.Empty));
	}

	string Text(uAutoStep app, string control)
	{
		return host.Get(() => Ui.Get<Control>(app, control).Text);
	}

	string StartKey(uAutoStep app)
	{
		return host.Get(() => Ui.Get<ucButton>(app, "btnStart").LocalizableTextKeyword);
	}

	/// <summary>Exit, confirmed when it asks (while controlling or running).</summary>
	void Exit(uAutoStep app)
	{
		host.Do(() =>
		{
			if (controller.Status == ControlStatus.Control || Ui.Get<System.Windows.Forms.Timer>(app, "timer") != null)
				Dialogs.Acknowledge(t => { });
			Ui.Call(app, "ExitButton_Click_1", null, EventArgs.Empty);
		});
		Assert.True(Ptys.Within(5000, () => !host.Get(() => app.Visible) && controller.Status == ControlStatus.Measure));
		host.Ended(app);
	}

	[Fact]
	public void TheAppsPageOpensAutoStepFromItsDllItsNaviButtonControlsToATargetAndExitReturns()
	{
		Saved(runMode.A);
		host.Do(() => Ui.Call(host.Form, "Header_Click", Ui.Get<ucButton>(host.Form, "btnApps"), EventArgs.Empty));
		uAutoStep app = Open();
		try
		{
			Assert.Equal("Dalrafen.Apps.AutoStep.dll", System.IO.Path.GetFileName(app.GetType().Assembly.Location));
			Assert.Equal(new[] { "MPa", "(0 ~ 2)MPa", "0.50000 ~ 1.50000" }, new[] { Text(app, "lblPressureUnit"), host.Get(() => Ui.Get<ucDualButton>(app, "btnPressureNavi").TextLeft), Text(app, "lbstepRange") });
			Assert.True(Ptys.Within(3000, () => Text(app, "lblPressure") == controller.PressureT));

			// The set-point half of the navi button: a target entered is controlled to.
			host.Do(() => { Dialogs.Enter(0.8); Ui.Tap(Ui.Get<ucDualButton>(app, "btnPressureNavi"), new Point(300, 25)); });
			Assert.True(Ptys.Within(5000, () => controller.Status == ControlStatus.Control && controller.IsStabled && Math.Abs(controller.Pressure - 0.8f) < 1e-4));
			Assert.Equal("0.80000 MPa", host.Get(() => Ui.Get<ucDualButton>(app, "btnPressureNavi").TextRight));
		}
		finally
		{
			Exit(app);
		}
		Assert.True(host.Get(() => host.Form.Apps.Visible && !host.Calibrator.Visible));

		// A reading under way as Exit let go of the controller reaches the closed screen on the
		// controller's thread: it is dropped.
		Ui.Call(app, "_Controller_OnPressureValueChanged", controller, 0.5f);
	}

	[Fact]
	public void AnAutomaticRunHoldsEachPointInOrderPausesAndEndsAfterItsRepeats()
	{
		// The first point is where the pressure stands, stable: no stabled event starts its dwell.
		Assert.True(controller.SetTargetPressure(0.5f) && controller.SetControl());
		Assert.True(Ptys.Within(5000, () => controller.IsStabled && Math.Abs(controller.Pressure - 0.5f) < 1e-4));
		Saved(runMode.A);
		uAutoStep app = Open();
		try
		{
			var reached = new List<float>();
			Func<bool> ended = () =>
			{
				if (controller.Status == ControlStatus.Control && controller.IsStabled && Math.Abs(controller.Pressure - controller.TargetPressure) < 1e-4 && (reached.Count == 0 || reached.Last() != controller.TargetPressure))
					reached.Add(controller.TargetPressure);
				return host.Get(() => Ui.Get<System.Windows.Forms.Timer>(app, "timer")) == null;
			};
			Press(app, "btnStartControl_Click");
			Assert.Equal("Dalrafen_Apps_AutoStep_Pause", StartKey(app));
			Assert.True(Ptys.Within(20000, () => ended() || reached.Count == 2));

			// Paused, the controller measures and the run holds its point; Continue goes on.
			Press(app, "btnStartControl_Click");
			Assert.Equal("Dalrafen_Apps_AutoStep_Continue", StartKey(app));
			Assert.True(Ptys.Within(1000, () => controller.Status == ControlStatus.Measure));
			Assert.False(Ptys.Within(2500, () => controller.TargetPressure != 1f || controller.Status != ControlStatus.Measure));
			Press(app, "btnStartControl_Click");
			Assert.True(Ptys.Within(20000, ended));
			Assert.Equal(new[] { 0.5f, 1f, 1.5f }, reached.Select(p => (float)Math.Round(p, 5)));
			Assert.Equal(new[] { "Dalrafen_Apps_AutoStep_Start", "1" }, new[] { StartKey(app), Text(app, "lbLoopCount") });
			Assert.True(Ptys.Within(1000, () => controller.Status == ControlStatus.Measure));
		}
		finally
		{
			Exit(app);
		}
	}

	[Fact]
	public void AManualRunStepsWithNextAndPreviousFinishesAndStops()
	{
		Saved(runMode.M);
		uAutoStep app = Open();
		try
		{
			Action<string, float> press = (handler, target) =>
			{
				Press(app, handler);
				Assert.Equal(target, controller.TargetPressure);
				Assert.True(Ptys.Within(1000, () => controller.Status == ControlStatus.Control));
			};
			press("btnStartControl_Click", 0.5f);
			press("btnStartControl_Click", 1f);
			press("btnLast_Click", 0.5f);
			press("btnStartControl_Click", 1f);
			press("btnStartControl_Click", 1.5f);
			Assert.Equal("Dalrafen_Apps_AutoStep_Finish", StartKey(app));
			Press(app, "btnStartControl_Click");
			Assert.Equal("Dalrafen_Apps_AutoStep_Start", StartKey(app));
			Assert.True(Ptys.Within(1000, () => controller.Status == ControlStatus.Measure));

			// Stop, once confirmed, ends a run at any point.
			press("btnStartControl_Click", 0.5f);
			host.Do(() => { Dialogs.Acknowledge(t => { }); Ui.Call(app, "btnStop_Click", null, EventArgs.Empty); });
			Assert.Equal(new object[] { "Dalrafen_Apps_AutoStep_Start", false }, new object[] { StartKey(app), host.Get(() => Ui.Get<ucButton>(app, "btnStop").Visible) });
			Assert.True(Ptys.Within(1000, () => controller.Status == ControlStatus.Measure));
		}
		finally
		{
			Exit(app);
		}
	}

	[Fact]
	public void TheSetupIsSavedAndShownAgainOnReopening()
	{
		Saved(runMode.M);
		uAutoStep app = Open();
		Action<Form, string, double> enter = (setup, handler, value) =>
		{
			Ui.Answer<NumberBox>(box => { box.Value = value; Ui.Call(box, "numPad_OnEnter", null, EventArgs.Empty); });
			Ui.Call(setup, handler, null, EventArgs.Empty);
		};
		try
		{
			host.Do(() =>
			{
				Ui.Answer<AutoStepSetting>(setup =>
				{
					Ui.Call(setup, "btnRunAtuto_Click", null, EventArgs.Empty);
					Ui.Call(setup, "btnTravelDouble_Click", null, EventArgs.Empty);
					enter(setup, "btnStepTime_Click", 2);
					enter(setup, "btnMaxStepTime_Click", 5);
					enter(setup, "btnCycleTimes_Click", 3);
					enter(setup, "btnStepRate_Click", 5);
					Dialogs.Enter(1.2);
					Ui.Call(setup, "btnEndPoint_Click", null, EventArgs.Empty);
					Dialogs.Enter(0.2);
					Ui.Call(setup, "btnStartPoint_Click", null, EventArgs.Empty);
					Ui.Call(setup, "ucToolBar1_OnDoneButtonClicked", null, EventArgs.Empty);
				});
				Ui.Call(app, "AppSetupButton_Click", null, EventArgs.Empty);
			});
			Assert.Equal(new[] { "Auto 2s", "0.20000 ~ 1.20000" }, new[] { Text(app, "lbStepMode"), Text(app, "lbstepRange") });
			Assert.Equal(new[] { 0.2f, 0.45f, 0.7f, 0.95f, 1.2f }, host.Get(() => Ui.Get<List<float>>(app, "targetPoints").Select(p => (float)Math.Round(p, 5)).ToArray()));
		}
		finally
		{
			Exit(app);
		}

		var saved = new StepParameter();
		saved.Load("StepParameter");
		Assert.Equal(new object[] { runMode.A, travelMode.roundTrip, stepMode.point, 5, 0.2f, 1.2f, 0.25f, 2f, 5f, 3, 2 }, new object[] { saved.RunMode, saved.TravelMode, saved.StepMode, saved.StepNum, saved.StartPoint, saved.EndPoint, saved.StepSize, saved.StepTime, saved.MaxStepTime, saved.Repeats, saved.PressureGuid });

		app = Open();
		try
		{
			host.Do(() =>
			{
				Ui.Answer<AutoStepSetting>(setup =>
				{
					Assert.Equal(new[] { "0.2", "1.2", "5", "2", "5", "3" }, new[] { "btnStartPoint", "btnEndPoint", "btnStepRate", "btnStepTime", "btnMaxStepTime", "btnCycleTimes" }.Select(b => Ui.Get<ucButton>(setup, b).Text));
					Assert.True(Ui.Get<ucButton>(setup, "btnRunAtuto").Focused && Ui.Get<ucButton>(setup, "btnTravelDouble").Focused && Ui.Get<ucButton>(setup, "btnStepPoint").Focused);
					Ui.Call(setup, "ucToolBar1_OnCloseButtonClicked", null, EventArgs.Empty);
				});
				Ui.Call(app, "AppSetupButton_Click", null, EventArgs.Empty);
			});
		}
		finally
		{
			Exit(app);
		}
	}

	[Fact]
	public void DoneRefusesAStartOutsideTheLimitsSetInTheControlSetup()
	{
		Saved(runMode.A);
		uAutoStep app = Open();
		try
		{
			// The control setup as the HART and Profibus apps load it from Dalrafen.exe: the limits
			// box ticked enables the limit buttons, and Done keeps the limits entered.
			host.Do(() =>
			{
				using (var setup = (Form)System.Reflection.Assembly.LoadFrom("Dalrafen.exe").CreateInstance("Dalrafen.UI.Setup.ControlSetup"))
				{
					Func<bool> enabled = () => Ui.Get<ucButton>(setup, "btnSetpointLower").Enabled && Ui.Get<ucButton>(setup, "btnSetpointUpper").Enabled;
					Assert.False(enabled());
					Ui.Tap(Ui.Get<ucCheckBox>(setup, "chkSetpointLimitsEnabled"), new Point(10, 10));
					Assert.True(enabled());
					Dialogs.Enter(0.6);
					Ui.Call(setup, "btnSetpointLRV_Click", Ui.Get<ucButton>(setup, "btnSetpointLower"), EventArgs.Empty);
					Dialogs.Enter(2);
					Ui.Call(setup, "btnSetpointURV_Click", Ui.Get<ucButton>(setup, "btnSetpointUpper"), EventArgs.Empty);
					Ui.Call(setup, "btnDone_Click", null, EventArgs.Empty);
				}
			});
			var profile = new iProfile(ApplicationEx.StartupPath + "\\Profile\\Controller.config");
			Assert.Equal(new[] { "True", "600", "2000" }, new[] { "Enabled", "Lower", "Upper" }.Select(k => profile.GetValue("SetpointLimits", k)));
			host.Do(() =>
			{
				Ui.Answer<AutoStepSetting>(setup =>
				{
					Ui.Call(setup, "ucToolBar1_OnDoneButtonClicked", null, EventArgs.Empty);
					Assert.Equal(new object[] { DialogResult.None, Color.Red, Color.White }, new object[] { setup.DialogResult, Ui.Get<ucButton>(setup, "btnStartPoint").ForeColor, Ui.Get<ucButton>(setup, "btnEndPoint").ForeColor });
					Ui.Call(setup, "ucToolBar1_OnCloseButtonClicked", null, EventArgs.Empty);
				});
				Ui.Call(app, "AppSetupButton_Click", null, EventArgs.Empty);
			});
		}
		finally
		{
			controller.SetpointLimits = default(SetpointLimits);
			Exit(app);
		}
	}

	[Fact]
	public void ACustomListSavedEmptyIsReportedOnOpening()
	{
		Saved(runMode.M, p => p.StepMode = stepMode.custom);
		string text = null;
		host.Do(() => Dialogs.Acknowledge(t => text = t));
		uAutoStep app = Open();
		try
		{
			Assert.Equal(BradaTia.Resources.Manager.GetString("Dalrafen_Apps_AutoStep_ParameterError"), text);
		}
		finally
		{
			Exit(app);
		}
	}

	[Fact]
	public void AUnitChangeConvertsTheCustomPointsAndLeavesNoRangeText()
	{
		Saved(runMode.M, p => { p.StepMode = stepMode.custom; p.ListPointText = "0.3,1.1,0.7"; });
		uAutoStep app = Open();
		try
		{
			host.Do(() =>
			{
				Ui.Answer<PressureUnitsBox>(box => PressureUnitDialogTests.TapUnit(Ui.Get<ucPressureUnits>(box, "ucPressureUnits1"), "kPa"));
				Ui.Call(app, "lblPressureUnit_Click", null, EventArgs.Empty);
			});
			Assert.Equal(new object[] { "kPa", "kPa", "" }, new object[] { controller.PressureUnit.Name, Text(app, "lblPressureUnit"), Text(app, "lbstepRange") });
			Assert.Equal("1", new iProfile(ApplicationEx.StartupPath + "\\Profile\\Controller.config").GetValue("Pressure", "UnitID"));
			Assert.Equal(new[] { 300f, 1100f, 700f }, host.Get(() => Ui.Get<List<float>>(app, "targetPoints").Select(p => (float)Math.Round(p, 3)).ToArray()));
		}
		finally
		{
			host.Do(() =>
			{
				Ui.Answer<PressureUnitsBox>(box => PressureUnitDialogTests.TapUnit(Ui.Get<ucPressureUnits>(box, "ucPressureUnits1"), "MPa"));
				Ui.Call(app, "lblPressureUnit_Click", null, EventArgs.Empty);
			});
			Exit(app);
		}
	}
}

[Collection("COM4")]
public class AutoStepBoxTests : IClassFixture<BoxHost>
{
	readonly AutoStepTests app;

	public AutoStepBoxTests(BoxHost host)
	{
		app = new AutoStepTests(host);
	}

	[Fact]
	public void CustomPointsSavedAsGaugeAllMoveByTheAtmosphereOnAnAbsoluteController()
	{
		AutoStepTests.Saved(runMode.M, p => { p.StepMode = stepMode.custom; p.ListPointText = "0.2,0.5,0.8"; });
		Controller controller = Controller.Entity;
		Assert.True(controller.SetPressureType(PressureType.Absolute));
		try
		{
			float atmosphere = controller.Atmosphere;
			Assert.Equal(new[] { 0.2f, 0.5f, 0.8f }.Select(p => Math.Round(p + atmosphere, 4)), app.TargetPoints().Select(p => Math.Round(p, 4)));
		}
		finally
		{
			controller.SetPressureType(PressureType.Gauge);
		}
	}
}
