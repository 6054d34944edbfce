using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BradaTia.Instrument.Controllers;
using BradaTia.Instrument.Multimeters;
using BradaTia.Pressure;
using BradaTia.Profile;
using BradaTia.Resources;
using BradaTia.Windows.Forms;
using Dalrafen;
using Dalrafen.Apps;
using Dalrafen.Apps.Calibrators;
using Dalrafen.Extensions.ZeroReturner;
using Devices;
using Xunit;

/// <summary>
/// Dalrafen.exe as its Main starts it (Program.Start, then the form's message loop on a UI thread
/// of its own), on the stand-in controller on COM4 and the shared board on COM1, with the data
/// files as shipped.
/// </summary>
public class Host : IDisposable
{
	readonly Ptys ptys = new Ptys("COM4");
	readonly Thread ui;
	public readonly ControllerDevice Device;
	public MainForm Form;

	public Host() : this(new ControllerDevice())
	{
	}

	/// <param name="saved">What an earlier run saved in Controller.config: section, key, value, ...</param>
	protected Host(ControllerDevice device, params string[] saved)
	{
		Board.Device.LoopCurrent = 12f;
		foreach (string file in Directory.GetFiles("../Dalrafen/data", "*", SearchOption.AllDirectories))
			File.Copy(file, file.Substring("../Dalrafen/data/".Length), true);
		var profile = new iProfile(ApplicationEx.StartupPath + "\\Profile\\Controller.config");
		for (int i = 0; i < saved.Length; i += 3)
			profile.SetValue(saved[i], saved[i + 1], saved[i + 2]);
		Device = device;
		Device.Serve("COM4.peer");
		// The helpers are bound to the controller of their process; each start here is a new run.
		foreach (Type helper in new[] { typeof(LiquidVaporSeperator), typeof(ZeroReturner) })
			helper.GetField("entity", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Activator.CreateInstance(helper, true));
		var shown = new ManualResetEvent(false);
		ui = new Thread(() =>
		{
			Form = Program.Start();
			Form.Shown += delegate { shown.Set(); };
			Application.Run(Form);
		});
		ui.SetApartmentState(ApartmentState.STA);
		ui.IsBackground = true;
		ui.Start();
		Assert.True(shown.WaitOne(30000));
	}

	public uCalibrator Calibrator { get { return Form.Calibrator; } }

	/// <summary>
	/// Mono posts the work of every WinForms synchronization context (a BackgroundWorker's
	/// completion) through one control, made on the first thread that used the class: in the
	/// program its UI thread, here an earlier run's or a test thread with no message loop. It is
	/// made again on the UI thread of this run.
	/// </summary>
	public void OwnSynchronizationContext()
	{
		Do(() => typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new Control().Also(c => c.CreateControl())));
	}

	/// <summary>Enters the target on the page's pressure and waits until it is controlled stable.</summary>
	public void ControlTo(float target)
	{
		Do(() => { Dialogs.Enter(target); Ui.Call(Calibrator, "lblPressure_Click", null, EventArgs.Empty); });
		Assert.True(Ptys.Within(5000, () => Controller.Entity.IsStabled && Math.Abs(Controller.Entity.Pressure - target) < 1e-4));
	}

	/// <summary>Runs on the UI thread, where a handler's modal dialogs are answered (Ui.Answer).</summary>
	public void Do(Action act)
	{
		IAsyncResult done = Form.BeginInvoke(act);
		Assert.True(done.AsyncWaitHandle.WaitOne(30000));
		Form.EndInvoke(done);
	}

	public T Get<T>(Func<T> read)
	{
		T value = default(T);
		Do(() => value = read());
		return value;
	}

	/// <summary>
	/// Mono leaves a modal loop on the next window message (a paint here), not after an invoke:
	/// waits for the closed dialog's loop to end, so that it can be shown again.
	/// </summary>
	public void Ended(Form dialog)
	{
		FieldInfo modal = typeof(Form).GetField("is_modal", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.True(Ptys.Within(5000, () => Get(() => { Form.Invalidate(); return !(bool)modal.GetValue(dialog); })));
	}

	public void Tap(string handler, object sender = null)
	{
		Do(() => Ui.Call(Calibrator, handler, sender, EventArgs.Empty));
	}

	public string Text(string control)
	{
		return Get(() => Ui.Get<Control>(Calibrator, control).Text);
	}


	/// <summary>
	/// Stops the remote control while the controller it lets go of still stands, then the
	/// controller, so no event comes to a closed page; the page stays subscribed to
	/// the process-wide multimeter, so its events are let go first: a reading on its way to the
	/// page (Invoke) is queued before the close, not left to a page that is gone.
	/// </summary>
	public void Dispose()
	{
		foreach (string name in new[] { "OnMeasurementChanged", "OnMeasuringValueChanged" })
			typeof(Multimeter).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Multimeter.Entity, null);
		Program.Stop();
		Controller.Entity.Dispose();
		Thread.Sleep(300);
		Form.BeginInvoke(new Action(Form.Close));
		ui.Join(5000);
		ptys.Dispose();
	}
}

/// <summary>
/// A model with the Box verify mode (category SPBP) and an absolute internal module, started with
/// the set-point limits (in kPa) and the resolution that a control setup saved before.
/// </summary>
public class BoxHost : Host
{
	public BoxHost() : base(new ControllerDevice("SPBP", PressureType.Absolute), "SetpointLimits", "Enabled", "True", "SetpointLimits", "Lower", "200", "SetpointLimits", "Upper", "1200", "Pressure", "Digits", "5")
	{
	}
}

static class Dialogs
{
	/// <summary>Enters a value in the next numeric box and presses its enter key.</summary>
	public static void Enter(double value)
	{
		Ui.Answer<INumericBox>(box => { box.Value = value; Ui.Call(box, "numPad_OnEnter", null, EventArgs.Empty); });
	}

	/// <summary>Presses the first button of the next message box and keeps its text.</summary>
	public static void Acknowledge(Action<string> text)
	{
		Ui.Answer<IMessageBox>(box =>
		{
			text(Ui.Get<ucLabel>(box, "lblText").Text);
			box.DialogResult = box.Controls.OfType<ucButton>().Select(b => (DialogResult)b.Tag).First();
		});
	}

	public static T Open<T>(string typeName = null) where T : Form
	{
		return Application.OpenForms.OfType<T>().Last(f => typeName == null || f.GetType().Name == typeName);
	}
}

[Collection("COM4")]
public class HostTests : IClassFixture<Host>
{
	readonly Host host;
	readonly Controller controller = Controller.Entity;

	public HostTests(Host host)
	{
		this.host = host;
	}

	void ChooseUnit(string handler, string unit)
	{
		host.Do(() =>
		{
			Ui.Answer<PressureUnitsBox>(box => PressureUnitDialogTests.TapUnit(Ui.Get<ucPressureUnits>(box, "ucPressureUnits1"), unit));
			Ui.Call(host.Calibrator, handler, null, EventArgs.Empty);
		});
	}

	[Fact]
	public void TheStartJoinsTheDevicesAndShowsTheCalibratorPageWithLiveReadings()
	{
		Assert.Equal(new object[] { "SPMM260001", true, MeasuringMode.mA }, new object[] { controller.SerialNumber, Multimeter.Entity.Enabled, Multimeter.Entity.Mission.Mode });
		Assert.True(ZeroReturner.Entity.Enabled && LiquidVaporSeperator.Entity.EnableLiquidVaporSeperatorWhenVented);
		Assert.True(Ptys.Within(3000, () => host.Text("lblMultimeter") == "12.0000"));
		Assert.True(Ptys.Within(3000, () => host.Text("lblPressure") == controller.PressureT));
		Assert.Equal("MPa", host.Text("lblPressureUnit"));
		Assert.Equal("(0 ~ 2)MPa", host.Get(() => Ui.Get<ucDualButton>(host.Calibrator, "btnPressureNavi").TextLeft));

		ucButton apps = Ui.Get<ucButton>(host.Form, "btnApps"), calibrator = Ui.Get<ucButton>(host.Form, "btnCalibrator");
		Assert.True(host.Get(() => host.Calibrator.Visible && !host.Form.Apps.Visible));
		host.Do(() => Ui.Call(host.Form, "Header_Click", apps, EventArgs.Empty));
		Assert.True(host.Get(() => !host.Calibrator.Visible && host.Form.Apps.Visible && apps.Focused));
		host.Do(() => Ui.Call(host.Form, "Header_Click", calibrator, EventArgs.Empty));
		Assert.True(host.Get(() => host.Calibrator.Visible && calibrator.Focused));
	}

	[Fact]
	public void ATargetEnteredOnThePageIsControlledToThenMeasuredAndVented()
	{
		host.ControlTo(1.2f);
		Assert.Equal(ControlStatus.Control, controller.Status);
		Assert.True(Ptys.Within(2000, () => host.Text("lblPressure") == "1.20000"));
		Assert.Equal("1.20000 MPa", host.Get(() => Ui.Get<ucDualButton>(host.Calibrator, "btnPressureNavi").TextRight));

		host.Tap("btnMeasure_Click");
		Assert.True(Ptys.Within(2000, () => controller.Status == ControlStatus.Measure && host.Get(() => Ui.Get<ucButton>(host.Calibrator, "btnMeasure").Focused)));
		host.Tap("btnVent_Click");
		Assert.True(Ptys.Within(3000, () => controller.Status == ControlStatus.Vent && controller.Pressure == 0f));
	}

	[Fact]
	public void ATargetOutsideTheLimitsOfTheControlSetupIsRefusedByThePage()
	{
		host.ControlTo(1.5f);
		host.Tap("btnMeasure_Click");
		Assert.True(Ptys.Within(2000, () => controller.Status == ControlStatus.Measure), controller.Status.ToString());
		// The control setup as the HART and Profibus apps load it from Dalrafen.exe by name.
		host.Do(() =>
		{
			var setup = (Form)Assembly.LoadFrom("Dalrafen.exe").CreateInstance("Dalrafen.UI.Setup.ControlSetup");
			Ui.Get<ucCheckBox>(setup, "chkSetpointLimitsEnabled").Checked = true;
			Dialogs.Enter(1.0);
			Ui.Call(setup, "btnSetpointURV_Click", Ui.Get<ucButton>(setup, "btnSetpointUpper"), EventArgs.Empty);
			Ui.Call(setup, "btnDone_Click", null, EventArgs.Empty);
			Assert.Equal(DialogResult.OK, setup.DialogResult);
			setup.Dispose();
			using (var zeroing = (Form)Assembly.LoadFrom("Dalrafen.exe").CreateInstance("Dalrafen.UI.Setup.Zeroing"))
				Assert.IsAssignableFrom<PMZeroAbs>(zeroing);
		});
		try
		{
			Assert.Equal(1f, controller.SetpointUpper, 5);
			host.Tap("btnControl_Click");
			Assert.True(host.Get(() => IExceptionBox.Entity.Visible));
			host.Do(() => IExceptionBox.Entity.Hide());
			host.Tap("btnSteppingUp_Click");
			Assert.Equal(new object[] { ControlStatus.Measure, 1.5f }, new object[] { controller.Status, controller.TargetPressure });
		}
		finally
		{
			controller.SetpointLimits = default(SetpointLimits);
			host.Tap("btnVent_Click");
		}
	}

	[Fact]
	public void TheStepsMoveTheTargetByTheStepSizeKeptInKilopascals()
	{
		host.Do(() => { Dialogs.Enter(0.1); Ui.Call(host.Calibrator, "btnSteppingSize_Click", null, EventArgs.Empty); });
		Assert.Equal("0.10000", host.Text("btnSteppingSize"));
		Assert.Equal(100f, float.Parse(new iProfile(ApplicationEx.StartupPath + "\\Profile\\Calibrator.config").GetValue("Pressure", "SteppingSize")), 3);

		host.ControlTo(1f);
		host.Tap("btnSteppingUp_Click");
		Assert.Equal(1.1f, controller.TargetPressure, 5);
		host.Tap("btnSteppingDown_Click");
		host.Tap("btnSteppingDown_Click");
		Assert.Equal(0.9f, controller.TargetPressure, 5);
		Assert.True(Ptys.Within(3000, () => controller.IsStabled && Math.Abs(controller.Pressure - 0.9f) < 1e-4));
		host.Tap("btnVent_Click");
	}

	[Fact]
	public void ZeroIsRefusedAwayFromZeroAndDoneOnceVented()
	{
		host.ControlTo(0.5f);
		string message = null;
		host.Do(() => { Dialogs.Acknowledge(t => message = t); Ui.Call(host.Calibrator, "btnZero_Click", null, EventArgs.Empty); });
		Assert.Equal(string.Format(Manager.GetString("Dalrafen_Setup_Zeroing_ZeroingMessage1"), -0.02f, 0.02f, "MPa"), message);
		Assert.Equal(ControlStatus.Control, controller.Status);

		// Vented, it waits for stable and ten seconds more, then zeroes.
		host.Tap("btnVent_Click");
		Assert.True(Ptys.Within(3000, () => controller.Pressure == 0f));
		host.Do(() => { Dialogs.Acknowledge(t => message = t); Ui.Call(host.Calibrator, "btnZero_Click", null, EventArgs.Empty); });
		Assert.Equal(Manager.GetString("Dalrafen_Setup_Zeroing_ZeroSuccessfulMessage"), message);
		Assert.Equal(ControlStatus.Vent, controller.Status);
	}

	[Fact]
	public void UnitsIncludingACustomUnitAreChosenOnThePage()
	{
		try
		{
			ChooseUnit("lblPressureUnit_Click", "bar");
			Assert.Equal("bar", controller.PressureUnit.Name);
			Assert.Equal("4", new iProfile(ApplicationEx.StartupPath + "\\Profile\\Controller.config").GetValue("Pressure", "UnitID"));
			Assert.Equal(new[] { "bar", "(0 ~ 20)bar" }, host.Get(() => new[] { Ui.Get<ucLabel>(host.Calibrator, "lblPressureUnit").Text, Ui.Get<ucDualButton>(host.Calibrator, "btnPressureNavi").TextLeft }));

			// Without a multi-range module the range half of the navi button offers the units.
			string custom = PressureUnits.Customs[0].Name;
			ChooseUnit("btnPressureNavi_OnLeftClick", custom);
			Assert.True(controller.PressureUnit.IsCustomized);
			Assert.Equal(custom, host.Text("lblPressureUnit"));
			Assert.True(Ptys.Within(2000, () => host.Text("lblPressure") == controller.PressureT));
		}
		finally
		{
			ChooseUnit("lblPressureUnit_Click", "MPa");
		}
	}

	[Fact]
	public void TheControlModesPopupSetsTheWorkModeAndResolution()
	{
		foreach (var mode in new[] { WorkModes.HighStableMode, WorkModes.Norm })
		{
			host.Do(() =>
			{
				Ui.Call(host.Calibrator, "btnPressureNaviWithoutRange_OnRightClick", null, EventArgs.Empty);
				var modes = Dialogs.Open<ControlModes>();
				var digits = Ui.Get<ucTabButtonList>(modes, mode == WorkModes.Norm ? "tbFast" : "tbStable");
				// A tap that leaves the row with no digit selected is let go.
				digits.SelectedIndex = -1;
				Ui.Call(modes, "tbModeDigitSelect_Click", digits, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
				digits.SelectedIndex = 2;
				Ui.Call(modes, "tbModeDigitSelect_Click", digits, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
				Assert.True(modes.IsDisposed || !modes.Visible);
			});
			WorkModes read;
			Assert.True(controller.GetWorkMode(out read));
			Assert.Equal(mode, read);
			Assert.Equal(6, controller.Digits);
		}
	}

	[Fact]
	public void DoneInTheControlSetupKeepsAResolutionItDoesNotOffer()
	{
		int digits = controller.Digits;
		controller.Digits = 7;
		try
		{
			host.Do(() =>
			{
				using (var setup = (Form)Assembly.LoadFrom("Dalrafen.exe").CreateInstance("Dalrafen.UI.Setup.ControlSetup"))
				{
					Ui.Call(setup, "btnDone_Click", null, EventArgs.Empty);
					Assert.Equal(DialogResult.OK, setup.DialogResult);
				}
			});
			Assert.Equal(7, controller.Digits);
		}
		finally
		{
			controller.Digits = digits;
		}
	}

	[Fact]
	public void ElectricalMeasurementsAreChosenInThePopupAndZeroed()
	{
		BoardDevice board = Board.Device;
		Action<string> choose = button => host.Do(() =>
		{
			Ui.Call(host.Calibrator, "btnMultimeterNavi_Click", null, EventArgs.Empty);
			Form menu = Dialogs.Open<Form>("Measurements");
			Ui.Call(menu, "btnSetMeasurement_Click", Ui.Get<ucButton>(menu, button), EventArgs.Empty);
		});

		board.Voltage = 24.1f;
		choose("btnSetV");
		Assert.Equal(MeasuringMode.V, Multimeter.Entity.Mission.Mode);
		Assert.Equal(new[] { "(-30 ~ 30)V", "V" }, new[] { host.Text("btnMultimeterNavi"), host.Text("lblMultimeterUnit") });
		Assert.True(Ptys.Within(3000, () => host.Text("lblMultimeter") == "24.1000"));
		host.Tap("btnMultimeterZero_Click");
		Assert.True(Ptys.Within(3000, () => host.Text("lblMultimeter") == "0.0000"));

		choose("btnSetSwitch");
		Assert.True(host.Get(() => Ui.Get<ucTable>(host.Calibrator, "SwitchStatusTable").Visible && !Ui.Get<ucButton>(host.Calibrator, "btnMultimeterZero").Visible));
		// The switch of channel 1 closes at 1 MPa; the page writes the trip into its table.
		host.ControlTo(1.2f);
		Assert.True(Ptys.Within(3000, () => host.Get(() => Ui.Get<ucTable>(host.Calibrator, "SwitchStatusTable").GetUnitText(1, 2)) == "1.00000"));
		host.Tap("btnVent_Click");

		board.LoopCurrent = 4.5f;
		choose("btnSetmA");
		Assert.True(Ptys.Within(3000, () => host.Text("lblMultimeter") == "4.5000"));
		board.LoopCurrent = 12f;
	}

	[Fact]
	public void TheAppsPageListsTheAppsWhoseAssemblyIsPresentAndSkipsTheOthers()
	{
		// As shipped, app.config lists the five sub-apps; each whose DLL is built has a button.
		int built = new[] { "AutoStep", "LeakTest", "PressureRegulator", "HART", "Profibus" }.Count(app => File.Exists("Dalrafen.Apps." + app + ".dll"));
		Assert.Equal(built, uApplication.GetAppsCount());
		Assert.Equal(built, host.Get(() => Ui.Get<ucPanel>(host.Form.Apps, "ucPanel1").Controls.Count));
		Assert.Equal("Auto Step", host.Get(() => Ui.Get<ucPanel>(host.Form.Apps, "ucPanel1").Controls[0].Text));

		string config = ApplicationEx.StartupPath + "/apps/app.config";
		string shipped = File.ReadAllText(config);
		try
		{
			File.WriteAllText(config, "[apps]\nSubapps = Missing,Base\n\n[Missing]\nType = Dalrafen.Apps.Missing.uMissing\nAssembly = Dalrafen.Apps.Missing.dll\nVisible = True\n\n"
				+ "[Base]\nType = Dalrafen.Apps.Appbase\nAssembly = Dalrafen.Apps.dll\nVisible = True\n");
			Assert.Equal(1, uApplication.GetAppsCount());
			host.Do(() =>
			{
				using (var apps = new uApplication())
				{
					Assert.Equal(1, apps.Load(MainForm.AppEnabled));
					var button = (ucButton)Ui.Get<ucPanel>(apps, "ucPanel1").Controls[0];
					Assert.IsType<Appbase>(button.Tag);
					Assert.Equal(new System.Drawing.Point(1, 1), button.Location);
				}
			});
		}
		finally
		{
			File.WriteAllText(config, shipped);
		}
	}
}

[Collection("COM4")]
public class BoxHostTests : IClassFixture<BoxHost>
{
	readonly Host host;
	readonly Controller controller = Controller.Entity;

	public BoxHostTests(BoxHost host)
	{
		this.host = host;
	}

	[Fact]
	public void TheVerifyModeIsChosenOnTheModePartOfTheNaviButton()
	{
		Assert.Equal(Categories.PPC, controller.Category);
		var navi = Ui.Get<ucTrebleButton>(host.Calibrator, "btnPressureNaviWithMode");
		Assert.True(host.Get(() => navi.Visible && !Ui.Get<ucDualButton>(host.Calibrator, "btnPressureNavi").Visible));
		Assert.Equal("Standard", host.Get(() => navi.TextRight));
		foreach (var button in new[] { "btnBoxMode", "btnStandardMode" })
		{
			host.Do(() =>
			{
				Ui.Call(host.Calibrator, "btnPressureNaviWithMode_OnRightClick", null, EventArgs.Empty);
				var select = Dialogs.Open<VerifyModeSelect>();
				Ui.Call(select, "btnSetVerifyMode_Click", Ui.Get<ucButton>(select, button), EventArgs.Empty);
			});
			Assert.Equal(button == "btnBoxMode" ? VerifyModes.Box : VerifyModes.Standard, controller.VerifyMode);
			Assert.Equal(button == "btnBoxMode" ? "Box" : "Standard", host.Get(() => navi.TextRight));
		}
	}

	[Fact]
	public void TheLimitsAndResolutionSavedBeforeAreInForceFromTheStart()
	{
		Assert.Equal(new object[] { 0.2, 1.2, 5 }, new object[] { Math.Round(controller.SetpointLower, 5), Math.Round(controller.SetpointUpper, 5), controller.Digits });
		Assert.True(host.Get(() =>
		{
			using (var setup = (Form)Assembly.LoadFrom("Dalrafen.exe").CreateInstance("Dalrafen.UI.Setup.ControlSetup"))
				return Ui.Get<ucCheckBox>(setup, "chkSetpointLimitsEnabled").Checked && Ui.Get<ucButton>(setup, "btnSetpointUpper").Enabled;
		}));
	}

	[Fact]
	public void ThePageFollowsAChangeOfPressureType()
	{
		try
		{
			Assert.True(controller.SetPressureType(PressureType.Absolute));
			Assert.True(Ptys.Within(2000, () => host.Text("lblPressure") == controller.PressureT && controller.Pressure > 0.1f));
			Assert.Equal(controller.ControllingModule.GetRangeText(), host.Get(() => Ui.Get<ucTrebleButton>(host.Calibrator, "btnPressureNaviWithMode").TextLeft));
		}
		finally
		{
			controller.SetPressureType(PressureType.Gauge);
		}
	}

	[Fact]
	public void AbsoluteZeroAsksForThePasswordAndZeroesTheModuleToTheReference()
	{
		Assert.True(controller.SetPressureType(PressureType.Absolute));
		try
		{
			// A wrong code is refused and the box closed: no zero dialog opens (Do would time out).
			host.Do(() =>
			{
				Ui.Answer<IPasswordBox>(box =>
				{
					Ui.Get<ucPasswordPad>(box, "passwordPad").Password = "1234";
					Ui.Call(box, "passwordPad_OnEnter", null, EventArgs.Empty);
					Assert.Equal(DialogResult.None, box.DialogResult);
					Ui.Call(box, "btnClose_Click", null, EventArgs.Empty);
				});
				Ui.Call(host.Calibrator, "btnZero_Click", null, EventArgs.Empty);
			});

			string message = null;
			host.Do(() =>
			{
				Ui.Answer<IPasswordBox>(box =>
				{
					Ui.Get<ucPasswordPad>(box, "passwordPad").Password = "PASSWORD_2";
					Ui.Call(box, "passwordPad_OnEnter", null, EventArgs.Empty);
				});
				Ui.Answer<PMZeroAbs>(zero =>
				{
					Ui.Call(zero, "NextButton_Click", null, EventArgs.Empty);
					// 101 kPa against a reading of 101.325: the difference is asked about first.
					Ui.Get<ucButton>(zero, "btnReference").Text = "0.101";
					Ui.Answer<IMessageBox>(ask => ask.DialogResult = DialogResult.Yes);
					Ui.Call(zero, "NextButton2_Click", null, EventArgs.Empty);
					Dialogs.Acknowledge(t => message = t);
					Ui.Call(zero, "NextButton3_Click", null, EventArgs.Empty);
					zero.Close();
				}, zero => Ui.Get<ucLabel>(zero, "lblReading").Text != "");
				Ui.Call(host.Calibrator, "btnZero_Click", null, EventArgs.Empty);
			});
			Assert.Equal(Manager.GetString("Dalrafen_Setup_Zeroing_ZeroSuccessfulMessage"), message);
			Assert.True(Ptys.Within(2000, () => Math.Abs(controller.ControllingModule.Pressure - 101f) < 0.01f));
		}
		finally
		{
			controller.SetPressureType(PressureType.Gauge);
		}
	}
}

static class Extensions
{
	public static T Also<T>(this T value, Action<T> act)
	{
		act(value);
		return value;
	}
}
