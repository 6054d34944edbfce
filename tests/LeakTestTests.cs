using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BradaTia.Instrument.Controllers;
using BradaTia.Pressure;
using BradaTia.Profile;
using BradaTia.Windows.Forms;
using Dalrafen.Apps.LeakTest;
using Xunit;

/// <summary>
/// The LeakTest app as a user reaches it: Dalrafen.exe started on the stand-ins, its button
/// on the apps page, the app's dialog open over the main form.
/// </summary>
[Collection("COM4")]
public class LeakTestTests : IClassFixture<Host>
{
	readonly Host host;
	readonly Controller controller = Controller.Entity;

	public LeakTestTests(Host host)
	{
		this.host = host;
	}

	/// <summary>Taps the app's button on the apps page; the modal app stays open after the call.</summary>
	uLeakTest Open()
	{
		ucButton button = host.Get(() => Ui.Get<ucPanel>(host.Form.Apps, "ucPanel1").Controls.OfType<ucButton>().Single(b => b.Tag is uLeakTest));
		var app = (uLeakTest)button.Tag;
		var loaded = new ManualResetEvent(false);
		EventHandler load = delegate { loaded.Set(); };
		app.Load += load;
		host.Form.BeginInvoke(new Action(() => Ui.Call(host.Form.Apps, "ub_Click", button, EventArgs.Empty)));
		Assert.True(loaded.WaitOne(5000));
		app.Load -= load;
		return app;
	}

	string Text(uLeakTest app, string label)
	{
		return host.Get(() => Ui.Get<Control>(app, label).Text);
	}

	/// <summary>Opens Setup from the app, acts in it and presses Done.</summary>
	void SetUp(uLeakTest app, Action<Setup> act)
	{
		host.Do(() =>
		{
			Ui.Answer<Setup>(setup => { act(setup); Ui.Call(setup, "tlbLeakTest_OnDoneButtonClicked", null, EventArgs.Empty); });
			Ui.Call(app, "AppSetupButton_Click", null, EventArgs.Empty);
		});
	}

	/// <summary>In Setup: internal pressurizing, the unit, the set point, no wait and the test time in seconds.</summary>
	static void Parameters(Setup setup, string unit, double setPoint, int testSeconds)
	{
		Ui.Get<ucTabButtonList>(setup, "PressuringModeTabButtonList").SelectedIndex = 0;
		Ui.Answer<PressureUnitsBox>(box => PressureUnitDialogTests.TapUnit(Ui.Get<ucPressureUnits>(box, "ucPressureUnits1"), unit));
		Ui.Call(setup, "btnUnit_Click", null, EventArgs.Empty);
		Dialogs.Enter(setPoint);
		Ui.Call(setup, "btnSetPoint_Click", null, EventArgs.Empty);
		foreach (var time in new[] { Tuple.Create("btnWaitTime_Click", 0), Tuple.Create("btnTestTime_Click", testSeconds) })
		{
			Ui.Answer<TimeSet>(set =>
			{
				Ui.Get<ucButton>(set, "btnHour").Text = "0";
				Ui.Get<ucButton>(set, "btnMinute").Text = (time.Item2 / 60).ToString();
				Dialogs.Enter(time.Item2 % 60);
				Ui.Call(set, "btnSecond_Click_1", null, EventArgs.Empty);
				Ui.Call(set, "btnDone_Click", null, EventArgs.Empty);
			});
			Ui.Call(setup, time.Item1, null, EventArgs.Empty);
		}
	}

	void Exit(uLeakTest app)
	{
		host.Do(() => Ui.Call(app, "ExitButton_Click", null, EventArgs.Empty));
		Assert.True(Ptys.Within(2000, () => !host.Get(() => app.Visible)));
		host.Ended(app);
	}

	[Fact]
	public void TheAppsPageOpensTheLeakTestInMeasureModeAndExitClosesIt()
	{
		ucButton button = host.Get(() => Ui.Get<ucPanel>(host.Form.Apps, "ucPanel1").Controls.OfType<ucButton>().Single(b => b.Tag is uLeakTest));
		Assert.Equal("Leak Test", button.Text);
		host.Do(() => Ui.Call(host.Calibrator, "btnControl_Click", null, EventArgs.Empty));
		uLeakTest app = Open();
		Assert.True(Ptys.Within(2000, () => controller.Status == ControlStatus.Measure));
		Assert.Equal(new[] { "-", "-", "-", "Start" }, new[] { "lblStartPressure", "lblLeakage", "lblLeakRate", "btnExecute" }.Select(l => Text(app, l)));
		Assert.True(Ptys.Within(2000, () => Text(app, "lblRealPressure") == controller.PressureT));
		Exit(app);
		Assert.Equal(DialogResult.Cancel, app.DialogResult);
		host.Tap("btnVent_Click");
	}

	[Fact]
	public void TheSetupRefusesAZeroTestTimeAndIsSavedAndReadBack()
	{
		uLeakTest app = Open();
		try
		{
			SetUp(app, setup =>
			{
				Parameters(setup, "kPa", 800, 0);
				Ui.Call(setup, "tlbLeakTest_OnDoneButtonClicked", null, EventArgs.Empty);
				Assert.Equal(DialogResult.None, setup.DialogResult);
				Parameters(setup, "kPa", 800, 75);
			});
			Assert.Equal("0:1:15", Text(app, "lblTestTime"));
			var profile = new iProfile(ApplicationEx.StartupPath + "\\Profile\\LeakTest.config");
			Assert.Equal(new[] { "True", "0", "75", "800", "kPa" }, new[] { "IsInternelPressure", "WaitTime", "TestTime", "SetPoint", "Unit" }.Select(k => profile.GetValue("TestParameters", k)));

			// The next start of the app reads them back.
			host.Do(() =>
			{
				using (var again = new uLeakTest())
				{
					var read = Ui.Get<ParameterGroup>(again, "setupParameter");
					Assert.Equal(new object[] { true, 0, 75, 800f, "kPa" }, new object[] { read.IsInternelPressure, read.WaitTime, read.TestTime, read.SetPoint, read.Unit.Name });
				}
			});
		}
		finally
		{
			SetUp(app, setup => Parameters(setup, "MPa", 1.0, 60));
			Exit(app);
		}
		Assert.Equal("MPa", controller.PressureUnit.Name);
	}

	[Fact]
	public void ASetPointOutsideTheControllersLimitsIsRefusedInTheSetup()
	{
		uLeakTest app = Open();
		controller.SetpointLimits = new SetpointLimits { Enabled = true, Upper = 1f };
		try
		{
			host.Do(() =>
			{
				Ui.Answer<Setup>(setup =>
				{
					string shown = Ui.Get<ucButton>(setup, "btnSetPoint").Text;
					Ui.Answer<INumericBox>(box =>
					{
						box.Value = 1.5;
						Ui.Call(box, "numPad_OnEnter", null, EventArgs.Empty);
						Assert.Equal(DialogResult.None, box.DialogResult);
						Ui.Call(box, "btnClose_Click", null, EventArgs.Empty);
					});
					Ui.Call(setup, "btnSetPoint_Click", null, EventArgs.Empty);
					Assert.Equal(shown, Ui.Get<ucButton>(setup, "btnSetPoint").Text);
					Dialogs.Enter(0.9);
					Ui.Call(setup, "btnSetPoint_Click", null, EventArgs.Empty);
					Assert.Equal("0.90000", Ui.Get<ucButton>(setup, "btnSetPoint").Text);
					Ui.Call(setup, "tlbLeakTest_OnCloseButtonClicked", null, EventArgs.Empty);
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
	public void ARunMeasuresTheStandInsLeakOverTheTestTimeAndPlotsIt()
	{
		uLeakTest app = Open();
		host.Device.Leak = 2;  // kPa/s, 0.002 MPa/s
		try
		{
			SetUp(app, setup => Parameters(setup, "MPa", 1.0, 4));
			host.Do(() => Ui.Call(app, "btnExecute_Click", null, EventArgs.Empty));
			Assert.Equal("Stop", Text(app, "btnExecute"));
			Assert.True(Ptys.Within(3000, () => controller.Status == ControlStatus.Control));
			Assert.True(Ptys.Within(15000, () => Text(app, "btnExecute") == "Start"));

			// Pressurised to the set point, then held (measuring) while it leaked for 4 s.
			Assert.Equal(ControlStatus.Measure, controller.Status);
			Assert.Equal(1.0, double.Parse(Text(app, "lblStartPressure")), 3);
			double leakage = double.Parse(Text(app, "lblLeakage"));
			// The readings come with the controller's polls, about half a second apart.
			Assert.InRange(leakage, 0.0066, 0.0090);
			Assert.InRange(1.0 - leakage - double.Parse(Text(app, "lblEndPressure")), -2e-5, 2e-5);
			Assert.InRange(leakage / 4 - double.Parse(Text(app, "lblLeakRate")), -1e-5, 1e-5);
			Assert.Equal("0:0:4", Text(app, "lblTestTime"));
			var points = host.Get(() => Ui.Get<System.Collections.Generic.List<NumericPoint<float>>>(Ui.Get<GraphicBoard>(app, "graphicsBoard1"), "drawPoints").ToArray());
			Assert.Equal(0f, points[0].X);
			Assert.InRange(points.Last().X, 3.5f, 5f);
			Assert.True(points.Last().Y < points[0].Y);

			// A change of unit in Setup converts the results, the rate keeping its one more digit.
			SetUp(app, setup => Parameters(setup, "kPa", 1000, 4));
			string[] shown = { Text(app, "lblLeakage"), Text(app, "lblLeakRate") };
			Assert.Equal(leakage * 1000, double.Parse(shown[0]), 1);
			Assert.Equal(leakage * 250, double.Parse(shown[1]), 2);
			Assert.Equal(shown[0].Split('.')[1].Length + 1, shown[1].Split('.')[1].Length);
		}
		finally
		{
			host.Device.Leak = 0;
			SetUp(app, setup => Parameters(setup, "MPa", 1.0, 60));
			Exit(app);
		}
	}

	[Fact]
	public void AStoppedRunShowsTheLeakReachedSoFar()
	{
		uLeakTest app = Open();
		host.Device.Leak = 2;
		try
		{
			SetUp(app, setup => Parameters(setup, "MPa", 0.5, 60));
			host.Do(() => Ui.Call(app, "btnExecute_Click", null, EventArgs.Empty));
			Assert.True(Ptys.Within(8000, () => Text(app, "lblTestTime") == "0:0:57"));
			host.Do(() =>
			{
				Ui.Answer<IMessageBox>(ask => ask.DialogResult = DialogResult.OK);
				Ui.Call(app, "btnExecute_Click", null, EventArgs.Empty);
			});
			Assert.Equal(new[] { "Start", "0:1:0" }, new[] { Text(app, "btnExecute"), Text(app, "lblTestTime") });
			Assert.Equal(0.5, double.Parse(Text(app, "lblStartPressure")), 3);
			double rate = double.Parse(Text(app, "lblLeakRate"));
			Assert.InRange(rate, 0.0016, 0.0026);
			Assert.True(host.Get(() => Ui.Get<ucButton>(app, "AppSetupButton").Enabled));
			Assert.Equal(ControlStatus.Measure, controller.Status);
		}
		finally
		{
			host.Device.Leak = 0;
			Exit(app);
		}
	}
}
