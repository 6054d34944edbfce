using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BradaTia.Instrument.Controllers;
using BradaTia.Resources;
using BradaTia.Text;
using BradaTia.Windows.Forms;
using Dalrafen;
using Dalrafen.Apps;
using Dalrafen.Apps.PressureRegulator;
using Xunit;

/// <summary>
/// The pressure-regulator app opened from the apps page of Dalrafen.exe as its start builds
/// it, on the stand-in controller (0..2 MPa, readings in MPa).
/// </summary>
[Collection("COM4")]
public class PressureRegulatorTests : IClassFixture<Host>
{
	readonly Host host;
	readonly Controller controller = Controller.Entity;

	public PressureRegulatorTests(Host host)
	{
		this.host = host;
	}

	/// <summary>An apps page built anew, whose app reads PressureRegulator.config afresh (its defaults when deleted).</summary>
	uApplication NewPage(bool defaults)
	{
		if (defaults)
			File.Delete(ApplicationEx.StartupPath + "/Profile/PressureRegulator.config");
		return host.Get(() => new uApplication().Also(page => page.Load(MainForm.AppEnabled)));
	}

	/// <summary>Taps the app's button on the page; the app's dialog runs until its Exit.</summary>
	uPressureRegulator Open(uApplication page)
	{
		ucButton button = host.Get(() => Ui.Get<ucPanel>(page, "ucPanel1").Controls.OfType<ucButton>().Single(b => b.Tag is uPressureRegulator));
		var app = (uPressureRegulator)button.Tag;
		host.Form.BeginInvoke(new Action(() => Ui.Call(page, "ub_Click", button, EventArgs.Empty)));
		// Under Mono the form's Load runs once it is shown: it fills the unit label.
		Assert.True(Ptys.Within(10000, () => host.Get(() => app.Visible && Ui.Get<ucLabel>(app, "UnitLabel").Text != "")));
		return app;
	}

	void Exit(uPressureRegulator app)
	{
		host.Do(() =>
		{
			// A run left unfinished is abandoned when Exit asks.
			if (Ui.Get<bool>(app, "isTesting"))
				Ui.Answer<IMessageBox>(box => box.DialogResult = DialogResult.OK);
			Ui.Call(app, "ExitButton_Click", null, EventArgs.Empty);
		});
		Assert.True(Ptys.Within(5000, () => host.Get(() => !app.Visible)));
	}

	void Tap(uPressureRegulator app, string handler)
	{
		host.Do(() => Ui.Call(app, handler, null, EventArgs.Empty));
	}

	/// <summary>Setup with one stage, its range 0 ~ upper and its tolerance, through the Setup and SubSetup dialogs.</summary>
	void SetUp(uPressureRegulator app, string stage, double upper, double tolerance)
	{
		host.Do(() =>
		{
			Ui.Answer<Setup>(setup =>
			{
				foreach (string box in new[] { "cbLeakage", "cbHighPressure", "cbLowPressure" })
					Ui.Get<ucCheckBox>(setup, box).Checked = box == "cb" + stage;
				Ui.Answer<SubSetup>(sub =>
				{
					Dialogs.Enter(tolerance);
					Ui.Call(sub, "btnIndicatorError_Click", null, EventArgs.Empty);
					Dialogs.Enter(upper);
					Ui.Call(sub, "btnHighPressure_Click", null, EventArgs.Empty);
					Ui.Call(sub, "tlbPressureRegulator_OnDoneButtonClicked", null, EventArgs.Empty);
				});
				Ui.Call(setup, "btn" + stage + "_Click", null, EventArgs.Empty);
				Ui.Call(setup, "tlbPressureRegulator_OnDoneButtonClicked", null, EventArgs.Empty);
			});
			Ui.Call(app, "AppSetupButton_Click", null, EventArgs.Empty);
		});
	}

	/// <summary>Waits until the stand-in holds the set point, enters the indicator reading and presses Next.</summary>
	void Point(uPressureRegulator app, float setpoint, float indicator)
	{
		Assert.True(Ptys.Within(5000, () => controller.IsStabled && Math.Abs(controller.Pressure - setpoint) < 1e-5), controller.PressureT + " " + controller.Status + " " + controller.TargetPressure + " " + controller.IsStabled + " " + string.Join(",", Ui.Get<System.Collections.Generic.List<TestStage>>(app, "ListStages")) + " " + Ui.Get<int>(app, "highCurrentPoint")+ " " + Ui.Get<int>(app, "lowCurrentPoint"));
		host.Do(() => { Dialogs.Enter(indicator); Ui.Call(app, "btnIndicator_Click", null, EventArgs.Empty); });
		Tap(app, "btnExecute_Click");
	}

	/// <summary>The press after the last point shows the results; the action reads them before Done.</summary>
	void Results(uPressureRegulator app, Action<Result> read)
	{
		host.Do(() =>
		{
			Ui.Answer<Result>(result => { read(result); Ui.Call(result, "btnDone_Click", null, EventArgs.Empty); });
			Ui.Call(app, "btnExecute_Click", null, EventArgs.Empty);
		});
	}

	static string Cell(Result result, string table, int line, int column, out bool red)
	{
		var t = Ui.Get<ucTable>(result, table);
		red = Ui.Get<TableUnit[,]>(t, "TableUnitCollection")[line - 1, column - 1].ForeColor == System.Drawing.Color.Red;
		return t.GetUnitText(line, column);
	}

	[Fact]
	public void TheAppOpensFromTheAppsPageAndExitLeavesTheControllerAsItWas()
	{
		ucButton appsButton = Ui.Get<ucButton>(host.Form, "btnApps");
		host.Do(() => Ui.Call(host.Form, "Header_Click", appsButton, EventArgs.Empty));
		uPressureRegulator app = Open(host.Form.Apps);
		try
		{
			Assert.Equal(Manager.GetString("Dalrafen_Apps_PressureRegulator_Title"), app.AppName);
			Assert.Equal(DO3UseModes.Vent, controller.Do3UseMode);
			Assert.Equal(0, controller.ControllingModuleSelectedIndex);
			Assert.Equal("MPa", host.Get(() => Ui.Get<ucLabel>(app, "UnitLabel").Text));
			Assert.True(Ptys.Within(3000, () => host.Get(() => Ui.Get<ucLabel>(app, "lblStandard").Text) == controller.PressureT));
		}
		finally
		{
			Exit(app);
			host.Do(() => Ui.Call(host.Form, "Header_Click", Ui.Get<ucButton>(host.Form, "btnCalibrator"), EventArgs.Empty));
		}
		Assert.Equal(DO3UseModes.Auto, controller.Do3UseMode);
		Assert.True(Ptys.Within(2000, () => controller.Status == ControlStatus.Measure), controller.Status.ToString());
	}

	[Fact]
	public void ASetPointOutOfTheModuleRangeIsRefusedAndTheStageNotStarted()
	{
		// The defaults take the set-point limits, 0 ~ 2.1 MPa, beyond the module's 0 ~ 2 MPa.
		uPressureRegulator app = Open(NewPage(true));
		try
		{
			string message = null;
			host.Do(() => { Dialogs.Acknowledge(t => message = t); Ui.Call(app, "btnExecute_Click", null, EventArgs.Empty); });
			Assert.StartsWith(Manager.GetString("Dalrafen_Apps_PressureRegulator_OutOfRange").Replace("xxxx", "2.1"), message);
			Assert.False(Ui.Get<bool>(app, "isTesting") || Ui.Get<Timer>(app, "timer1").Enabled);
			Assert.Equal(Manager.GetString("Dalrafen_Apps_PressureRegulator_Execute"), host.Get(() => Ui.Get<ucButton>(app, "btnExecute").Text));
			// The status is the device's, read at the next poll after the app's switch to measure.
			Assert.True(Ptys.Within(2000, () => controller.Status == ControlStatus.Measure), controller.Status.ToString());
		}
		finally
		{
			Exit(app);
		}
	}

	[Fact]
	public void TheHighStageTakesTheStandardFromTheControllerAndJudgesTheErrorsByTheTolerance()
	{
		uPressureRegulator app = Open(NewPage(true));
		try
		{
			SetUp(app, "HighPressure", 1.0, 2);
			Tap(app, "btnExecute_Click");
			// Up 0, 0.5, 1 and down again; the gauge under test reads 3 % of the span high at 1 MPa, both ways.
			float[] setpoints = { 0f, 0.5f, 1f, 1f, 0.5f, 0f };
			for (int i = 0; i < setpoints.Length; i++)
				Point(app, setpoints[i], setpoints[i] + (setpoints[i] == 1f ? 0.03f : 0f));
			Assert.Equal(Manager.GetString("Dalrafen_Apps_SwitchTest_Done"), host.Get(() => Ui.Get<ucButton>(app, "btnExecute").Text));

			string standard = null, hysteresis = null, indication = null;
			bool standardRed, hysteresisRed = true, indicationRed = false;
			Results(app, result =>
			{
				standard = Cell(result, "HighUntrimedTable", 6, 1, out standardRed);
				hysteresis = Cell(result, "HighUntrimedTable", 7, 1, out hysteresisRed);
				indication = Cell(result, "HighUntrimedTable", 7, 3, out indicationRed);
			});
			Assert.Equal(Formatter.Format(1.0, controller.Decimals), standard);
			Assert.Equal(Manager.GetString("Dalrafen_Apps_PressureRegulator_HysteresisError") + ":0%", hysteresis);
			Assert.Equal(Manager.GetString("Dalrafen_Apps_PressureRegulator_IndicatorError") + ":3%", indication);
			Assert.False(hysteresisRed);
			Assert.True(indicationRed);
		}
		finally
		{
			Exit(app);
		}
	}

	[Fact]
	public void TheLowStageFindsTheSafetyValveWhereTheStandInOpensIt()
	{
		uPressureRegulator app = Open(NewPage(true));
		host.Device.SafetyValve.OpensAt = 800;
		try
		{
			SetUp(app, "LowPressure", 1.0, 2.5);
			Tap(app, "btnExecute_Click");
			Point(app, 0f, 0f);
			string asked = null;
			host.Do(() => Ui.Answer<IMessageBox>(box => { asked = Ui.Get<ucLabel>(box, "lblText").Text; box.DialogResult = DialogResult.Yes; }));
			// On to 1 MPa: the valve opens at 0.8 MPa and the app sees the pressure fall while controlling.
			Point(app, 0.5f, 0.5f);
			var group = Ui.Get<ParameterGroup>(app, "lowParameterGroup");
			Assert.True(Ptys.Within(10000, () => group.IsSafetyValveOpened));
			Assert.Equal(Manager.GetString("Dalrafen_Apps_PressureRegulator_SafetyValveOpened"), asked);
			Assert.InRange(group.SafetyValveOpenThreshold, 0.8 * (1 - Devices.SafetyValve.Blowdown), 0.8);
			// The test goes on down from the mirror point of 0.5 MPa.
			Point(app, 0.5f, 0.5f);
			Point(app, 0f, 0f);

			string threshold = null, above = null;
			bool red;
			Results(app, result =>
			{
				threshold = Ui.Get<ucLabel>(result, "lbValveThreshold").Text;
				above = Cell(result, "LowUntrimedTable", 6, 1, out red);
			});
			Assert.Equal(string.Format("{0}:{1} MPa", Manager.GetString("Dalrafen_Apps_PressureRegulator_SafetyValveThreshold"), Formatter.Format(group.SafetyValveOpenThreshold, controller.Decimals)), threshold);
			Assert.Equal("--", above);
		}
		finally
		{
			host.Device.SafetyValve.OpensAt = double.NaN;
			Exit(app);
		}
	}
}
