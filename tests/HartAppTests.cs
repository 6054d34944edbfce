using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BradaTia.FieldBus.HART;
using BradaTia.Instrument.Controllers;
using BradaTia.Pressure;
using BradaTia.Protocols.SCPI;
using BradaTia.Windows.Forms;
using Dalrafen.Apps.HART;
using Devices;
using Xunit;

/// <summary>
/// Dalrafen.exe with the HART app as the apps page opens it, on the board stand-in's
/// transmitter. The app's dialogs are modal: a handler that opens one is posted to the UI thread,
/// and the dialog is then acted on from the test.
/// </summary>
public class HartHost : Host
{
	public readonly HartDevice Transmitter = Board.Device.Transmitter = new HartDevice();

	/// <summary>FormWaiting's BackgroundWorker completes through the synchronization context.</summary>
	public HartHost()
	{
		OwnSynchronizationContext();
	}

	Exception failed;

	public void Post(Action act)
	{
		Form.BeginInvoke(new Action(() => { try { act(); } catch (Exception e) { failed = e; } }));
	}

	/// <summary>The form of type T once it is shown and ready.</summary>
	public T Wait<T>(Func<T, bool> ready = null) where T : Form
	{
		T form = null;
		Assert.True(Ptys.Within(15000, () => (form = Get(() => Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && (ready == null || ready(f))))) != null), typeof(T).Name + " not shown over " + string.Join(", ", Get(() => Application.OpenForms.Cast<Form>().Where(f => f.Visible).Select(f => f.Text).ToArray())) + " " + failed);
		return form;
	}

	public bool Shown<T>() where T : Form
	{
		return Get(() => Application.OpenForms.OfType<T>().Any(f => f.Visible));
	}

	/// <summary>From the apps page: the loop power setting, the search and the first device found.</summary>
	public uHARTApp OpenAndConnect()
	{
		CloseDialogs();
		failed = null;
		Do(() => Ui.Call(Form, "Header_Click", Ui.Get<ucButton>(Form, "btnApps"), EventArgs.Empty));
		Control button = Get(() => Ui.Get<ucPanel>(Form.Apps, "ucPanel1").Controls.Cast<Control>().Single(b => b.Tag is uHARTApp));
		Post(() => Ui.Call(Form.Apps, "ub_Click", button, EventArgs.Empty));
		FormPollSetting setting = Wait<FormPollSetting>();
		Post(() => Ui.Call(setting, "btnDone_Click", null, EventArgs.Empty));
		FormPolling polling = Wait<FormPolling>(f => Ui.Get<ucPagePanel>(f, "pnlDeviceList").Count > 0);
		Post(() => Ui.Call(polling, "deviceBtn_Click", Ui.Get<ucPagePanel>(polling, "pnlDeviceList").Item(0), EventArgs.Empty));
		return Wait<uHARTApp>();
	}

	public uHARTApp Connected()
	{
		return Shown<uHARTApp>() ? Wait<uHARTApp>() : OpenAndConnect();
	}

	/// <summary>
	/// The Setup or Service menu of the main screen, its items read from the device, once an
	/// earlier menu's loop has ended (it stays shown until then).
	/// </summary>
	public FormList Menu(string button)
	{
		uHARTApp app = Connected();
		foreach (FormList closed in Get(() => Application.OpenForms.OfType<FormList>().ToArray()))
			Ended(closed);
		Post(() => Ui.Call(app, button + "_Click", Ui.Get<ucButton>(app, button), EventArgs.Empty));
		return Wait<FormList>(f => Ui.Get<ucPagePanel>(f, "pnlPageList").Count > 0);
	}

	public ucPropertyItemButton Item(FormList menu, string label)
	{
		return Get(() => Ui.Get<ucPagePanel>(menu, "pnlPageList").Items.Cast<ucPropertyItemButton>().Single(b => b.XPath.EndsWith("[@label='" + label + "']")));
	}

	public T Field<T>(string name)
	{
		return Ui.Get<T>(Transmitter, name);
	}

	/// <summary>Exit on the main screen, back to the apps page.</summary>
	public void Exit()
	{
		if (!Shown<uHARTApp>()) return;
		uHARTApp app = Wait<uHARTApp>();
		Do(() => Ui.Call(app, "ExitButton_Click", null, EventArgs.Empty));
		// Back on the apps page once the screen's loop has ended and Open, having disposed the
		// loop power setting it opened, has made the screen's handle again.
		Ended(app);
		Assert.True(Ptys.Within(5000, () => Get(() => app.IsHandleCreated)));
	}

	/// <summary>Dialogs an earlier test left open are closed before the screen.</summary>
	void CloseDialogs()
	{
		Do(() => Application.OpenForms.Cast<Form>().Where(f => f != Form && !(f is uHARTApp) && f.Visible).ToList().ForEach(f => f.DialogResult = DialogResult.Cancel));
	}

	public new void Dispose()
	{
		CloseDialogs();
		Exit();
		base.Dispose();
	}
}

[Collection("COM4")]
public class HartAppTests : IClassFixture<HartHost>
{
	readonly HartHost host;

	public HartAppTests(HartHost host)
	{
		this.host = host;
	}

	[Fact]
	public void TheAppPollsConnectsAndShowsThePVThenExitsBackToTheAppsPage()
	{
		host.Exit();
		uHARTApp app = host.OpenAndConnect();
		// Internal power: the board's 24 V loop supply on, the bus on the external terminals.
		Assert.Equal(1, uHARTApp.SupplyMode);
		Assert.Equal(new[] { "3051", "PV" }, host.Get(() => new[] { Ui.Get<ucDualButton>(app, "btnHartNavi").TextLeft, Ui.Get<ucDualButton>(app, "btnHartNavi").TextRight }));
		float pv;
		Assert.True(Ptys.Within(5000, () => float.TryParse(host.Get(() => Ui.Get<ucLabel>(app, "lblProcess").Text), out pv) && pv == 250f));
		Assert.Equal("kPa", host.Get(() => Ui.Get<ucLabel>(app, "lblUnit").Text));
		// The controller follows the device's PV unit; the step of 1 kPa with it.
		Assert.Equal("kPa", host.Get(() => Ui.Get<ucLabel>(app, "lblPressureUnit").Text));
		Assert.Equal("1.00", host.Get(() => Ui.Get<ucButton>(app, "btnSteppingSize").Text));

		host.Exit();
		Assert.Null(uHARTApp.HartEntity);
		Assert.Equal(3, uHARTApp.SupplyMode);
	}

	[Fact]
	public void TheTagEditedInTheSetupMenuIsWrittenToTheTransmitter()
	{
		FormList menu = host.Menu("HartSetupButton");
		ucPropertyItemButton tag = host.Item(menu, "Tag");
		Assert.True(Ptys.Within(5000, () => host.Get(() => tag.ValueText) == "PT-001  "));
		host.Post(() => Ui.Call(menu, "deviceBtn_Edit_Click", tag, EventArgs.Empty));
		FormEditForCharacter edit = host.Wait<FormEditForCharacter>();
		host.Do(() => edit.KeyboardText = "pt-9");
		host.Do(() => Ui.Call(edit, "btnDone_Click", null, EventArgs.Empty));
		Assert.False(host.Shown<FormEditForCharacter>());

		byte[] tagDescriptorDate = host.Field<byte[]>("tagDescriptorDate");
		Assert.Equal("PT-9    ", Encoding.ASCII.GetString(PackedASCII.Decode(tagDescriptorDate, 0, 6)));
		Assert.True(Ptys.Within(5000, () => host.Get(() => tag.ValueText) == "PT-9    "));
		host.Do(() => Ui.Call(menu, "btnClose_Click", null, EventArgs.Empty));
	}

	[Fact]
	public void ARemoteSearchFindsTheTransmitterWhosePVIsThenReadThroughTheSocket()
	{
		// The commands work with the screen closed, after it has been open.
		host.Connected();
		host.Exit();
		ScpiListener.Entity.ClearErrorQueue();
		using (var remote = new Remote())
		{
			try
			{
				Assert.Equal("OK", remote.Ask("APP:HART:SEARCH ZeroForTest"));
				Assert.True(Ptys.Within(5000, () => remote.Ask("APP:HART:DEVICES?").StartsWith("1;0,PT-")));
				remote.Send("APP:HART:CONnect 0");
				Assert.Equal("250|kPa", remote.Ask("APP:HART:ONLDEVice:PROCess? PV"));
				// The loop supply as named: EPER is mode 2 (24 V off, the internal bus).
				Assert.Equal("1", remote.Ask("DIAGnostic:HART:MODE EPER"));
				Assert.Equal(2, uHARTApp.SupplyMode);
				Assert.Equal(":SYST:ERR ", remote.Ask(":SYST:ERR?"));
			}
			finally
			{
				remote.Send("APP:HART:EXIT");
			}
			Assert.True(Ptys.Within(5000, () => uHARTApp.HartEntity == null));
		}
	}

	[Fact]
	public void AReRangeTakesThePVAsUpperRangeValueAndAValueBeyondTheSensorIsRefused()
	{
		FormList menu = host.Menu("HartServiceButton");
		ucPropertyItemButton urv = host.Item(menu, "ReRangeURV");
		host.Post(() => Ui.Call(menu, "deviceBtn_Method_Click", urv, EventArgs.Empty));
		FormServiceForReRange reRange = host.Wait<FormServiceForReRange>();
		try
		{
			// Its reads start when it is activated, which Mono without a window manager never reports.
			host.Do(() => Ui.Call(reRange, "FormServiceForReRange_Activated", null, EventArgs.Empty));
			Assert.True(Ptys.Within(5000, () => host.Get(() => Ui.Get<ucPropertyItemButton>(reRange, "btnPV").ValueText) == "250.00"));
			host.Do(() => Ui.Call(reRange, "btnFetch_Click", null, EventArgs.Empty));
			// The write runs behind the waiting box, which closes when it is done.
			host.Do(() => Ui.Call(reRange, "btnSend_Click", null, EventArgs.Empty));
			Assert.Equal(250f, host.Field<float>("urv"));
			Assert.Equal(20f, host.Transmitter.Current);

			string message = null;
			host.Do(() => Ui.Get<ucNumericPad>(reRange, "ucNumericPad1").Text = "5000");
			host.Do(() =>
			{
				Dialogs.Acknowledge(t => message = t);
				Ui.Call(reRange, "btnSend_Click", null, EventArgs.Empty);
			});
			Assert.Equal("Command 35: response code 11", message);
			Assert.Equal(250f, host.Field<float>("urv"));

			// A switch to absolute moves the target (kPa here) by the atmosphere, once.
			Controller controller = Controller.Entity;
			Assert.True(controller.SetTargetPressure(50f));
			Assert.True(controller.SetPressureType(PressureType.Absolute));
			try
			{
				Assert.Equal(50f + controller.Atmosphere, controller.TargetPressure, 2);
			}
			finally
			{
				controller.SetPressureType(PressureType.Gauge);
			}
		}
		finally
		{
			host.Do(() => Ui.Call(reRange, "btnClose_Click", null, EventArgs.Empty));
			host.Do(() => Ui.Call(menu, "btnClose_Click", null, EventArgs.Empty));
		}
	}

	/// <summary>Opens a method of the Service menu (its dialog is then acted on).</summary>
	void ServiceMethod(FormList menu, string label)
	{
		ucPropertyItemButton item = host.Item(menu, label);
		host.Post(() => Ui.Call(menu, "deviceBtn_Method_Click", item, EventArgs.Empty));
	}

	[Fact]
	public void TheServiceMethodsFixTheCurrentTrimTheDAAndZeroAndTrimThePV()
	{
		FormList menu = host.Menu("HartServiceButton");
		try
		{
			// Loop test: the current entered is fixed and the meter measures it on the loop; Close
			// gives the loop back to the PV.
			ServiceMethod(menu, "LoopTest");
			FormServiceForDA da = host.Wait<FormServiceForDA>();
			host.Do(() => Ui.Get<ucNumericPad>(da, "ucNumericPad1").Text = "17.25");
			host.Do(() => Ui.Call(da, "btnSend_Click", null, EventArgs.Empty));
			Assert.Equal(17.25f, host.Transmitter.Current);
			Assert.True(Ptys.Within(5000, () => host.Get(() => Ui.Get<ucPropertyItemButton>(da, "btnMeasure").ValueText) == "17.2500"));
			host.Do(() => Ui.Call(da, "btnClose_Click", null, EventArgs.Empty));
			Assert.True(float.IsNaN(host.Field<float>("fixedCurrent")));
			host.Ended(da);

			// D/A gain trim: 20 mA fixed on entry and measured; 19.98 sent as measured raises the
			// output to 20.02.
			ServiceMethod(menu, "DAGainTrim");
			da = host.Wait<FormServiceForDA>();
			Assert.Equal(20f, host.Transmitter.Current);
			Assert.True(Ptys.Within(5000, () => host.Get(() => Ui.Get<ucPropertyItemButton>(da, "btnMeasure").ValueText) == "20.0000"));
			host.Do(() => Ui.Call(da, "btnFetch_Click", null, EventArgs.Empty));
			Assert.Equal("20.0000", host.Get(() => Ui.Get<ucNumericPad>(da, "ucNumericPad1").Text));
			host.Do(() => Ui.Get<ucNumericPad>(da, "ucNumericPad1").Text = "19.98");
			host.Do(() => Ui.Call(da, "btnSend_Click", null, EventArgs.Empty));
			// The write was taken (a refusal leaves its error here).
			Assert.Null(FormWaiting.Result);
			Assert.True(Ptys.Within(5000, () => host.Get(() => Ui.Get<ucPropertyItemButton>(da, "btnMeasure").ValueText) == "20.0200"));
			host.Do(() => Ui.Call(da, "btnClose_Click", null, EventArgs.Empty));

			// PV zero: the PV of 250 kPa becomes 0.
			ServiceMethod(menu, "PVZero");
			FormServiceForPressureZero zero = host.Wait<FormServiceForPressureZero>();
			host.Do(() => Ui.Call(zero, "btnPVZero_Click", null, EventArgs.Empty));
			Assert.Equal(0f, (float)Ui.Call(host.Transmitter, "get_PVkPa"));
			host.Do(() => Ui.Call(zero, "btnClose_Click", null, EventArgs.Empty));

			// Low sensor trim: the sensor now at 300 kPa reads the reference pressure fetched.
			host.Transmitter.Pressure = 300f;
			ServiceMethod(menu, "LowTrim");
			FormServiceForSensorTrim trim = host.Wait<FormServiceForSensorTrim>(f => Ui.Get<ucPropertyItemButton>(f, "btnPressure").ValueText != ucPropertyItemButton.NoValueText);
			host.Do(() => Ui.Call(trim, "btnFetch_Click", null, EventArgs.Empty));
			float reference = float.Parse(host.Get(() => Ui.Get<ucNumericPad>(trim, "ucNumericPad1").Text));
			host.Do(() => Ui.Call(trim, "btnSend_Click", null, EventArgs.Empty));
			Assert.Equal(reference, (float)Ui.Call(host.Transmitter, "get_PVkPa"), 3);
			host.Do(() => Ui.Call(trim, "btnClose_Click", null, EventArgs.Empty));
		}
		finally
		{
			host.Transmitter.Pressure = 250f;
			ServiceMethod(menu, "FactoryReset");
			FormConfirm confirm = host.Wait<FormConfirm>();
			host.Do(() => Ui.Call(confirm, "btnDone_Click", null, EventArgs.Empty));
			host.Do(() => Ui.Call(menu, "btnClose_Click", null, EventArgs.Empty));
		}
		Assert.Equal(250f, (float)Ui.Call(host.Transmitter, "get_PVkPa"));
	}

	[Fact]
	public void ANumberADateAndAListValueEditedInTheSetupMenuAreWrittenToTheTransmitter()
	{
		FormList menu = host.Menu("HartSetupButton");
		try
		{
			// Before its first read the date item opens no editor (the page is then read again).
			ucPropertyItemButton date = host.Item(menu, "Date");
			host.Do(() => { date.UserData = null; Ui.Call(menu, "deviceBtn_Edit_Click", date, EventArgs.Empty); Ui.Call(menu, "InitPageAsyncHartCalls"); });
			Assert.False(host.Shown<FormEditForDate>());

			// The date read (1 January 2026) a day on.
			Assert.True(Ptys.Within(5000, () => host.Get(() => date.UserData != null)));
			host.Post(() => Ui.Call(menu, "deviceBtn_Edit_Click", date, EventArgs.Empty));
			FormEditForDate edit = host.Wait<FormEditForDate>();
			host.Do(() => Ui.Call(edit, "btnDayUp_Click", Ui.Get<Control>(edit, "btnDayUp"), EventArgs.Empty));
			host.Do(() => Ui.Call(edit, "btnDone_Click", null, EventArgs.Empty));
			Assert.Equal(new byte[] { 2, 1, 126 }, host.Field<byte[]>("tagDescriptorDate").Skip(18).ToArray());

			// The damping and the transfer function stand on the second page.
			host.Do(() => Ui.Call(menu, "btnNext_Click", null, EventArgs.Empty));
			ucPropertyItemButton damping = host.Item(menu, "Damping"), transfer = host.Item(menu, "TransferFunction");
			Assert.True(Ptys.Within(5000, () => host.Get(() => damping.ValueText) == "0.5"));
			host.Post(() => Ui.Call(menu, "deviceBtn_Edit_Click", damping, EventArgs.Empty));
			FormEditForNumeric number = host.Wait<FormEditForNumeric>();
			host.Do(() => number.Value = 2.5);
			host.Do(() => Ui.Call(number, "btnDone_Click", null, EventArgs.Empty));
			Assert.Equal(2.5f, host.Field<float>("damping"));

			host.Post(() => Ui.Call(menu, "deviceBtn_Enum_Edit_Click", transfer, EventArgs.Empty));
			FormEditForEnumerator list = host.Wait<FormEditForEnumerator>();
			host.Do(() => Ui.Call(list, "ItemBtn_Click", list.Controls.OfType<ucButton>().Single(b => ((byte)1).Equals(b.Tag)), EventArgs.Empty));
			Assert.Equal(1, host.Field<byte>("transferFunction"));
			Assert.False(host.Shown<FormEditForEnumerator>());
		}
		finally
		{
			host.Do(() => Ui.Call(menu, "btnClose_Click", null, EventArgs.Empty));
		}
	}
}
