using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BradaTia;
using BradaTia.Instrument;
using BradaTia.Instrument.Controllers;
using BradaTia.Instrument.Multimeters;
using BradaTia.Pressure;
using BradaTia.Protocols.SCPI;
using BradaTia.Windows.Forms;
using Dalrafen;
using Dalrafen.Apps;
using Dalrafen.Apps.Profibus;
using Devices;
using Xunit;

/// <summary>
/// The Profibus PA app (Dalrafen.Apps.Profibus.dll) opened from the apps page of Dalrafen.exe on
/// the stand-ins: the board's PA module on COM1 with its transmitter PAPT-100 at station address
/// 126, described by Devices\PA\1234.xml.
/// </summary>
[Collection("COM4")]
public class ProfibusAppTests : IClassFixture<Host>
{
	readonly Host host;
	readonly PaDevice device = Board.Device.Pa.Device;

	public ProfibusAppTests(Host host)
	{
		this.host = host;
		// The app's writing dialog waits for a BackgroundWorker's completion.
		host.OwnSynchronizationContext();
	}

	static ucParamItemButton Row(Form list, Func<ucParamItemButton, bool> which)
	{
		return Ui.Get<ucPagePanel>(list, "pnlPageList").Items.OfType<ucParamItemButton>().Single(which);
	}

	/// <summary>
	/// Taps the app's button on the apps page, searches the segment, opens the device found and,
	/// once the app's screen is ready, runs the act on it and leaves the app.
	/// </summary>
	void InApp(Action<uProfibusApp> act, Func<uProfibusApp, bool> ready = null)
	{
		host.Do(() =>
		{
			ucButton button = Ui.Get<ucPanel>(host.Form.Apps, "ucPanel1").Controls.OfType<ucButton>().Single(b => b.Tag is uProfibusApp);
			Ui.Answer<FormSearching>(search =>
			{
				Ui.Call(search, "btnSearch_Click", null, EventArgs.Empty);
				Ui.Answer<FormSearching>(found => Ui.Call(found, "deviceBtn_Click", Ui.Get<ucPagePanel>(found, "pnlDeviceList").Items[0], EventArgs.Empty),
					found => Ui.Get<ucPagePanel>(found, "pnlDeviceList").Count > 0);
			});
			Ui.Answer<uProfibusApp>(app =>
			{
				act(app);
				Ui.Call(app, "ExitButton_Click_1", null, EventArgs.Empty);
			}, ready);
			Ui.Call(host.Form.Apps, "ub_Click", button, EventArgs.Empty);
		});
	}

	/// <summary>In the app: opens the Setup menu, the block's menu and the editor of the parameter.</summary>
	static void EditInSetup<T>(uProfibusApp app, string block, string param, Action<T> edit) where T : Form
	{
		Func<Form, ucParamItemButton> row = menu => Row(menu, r => r.Parameter != null && r.Parameter.Name == param);
		Ui.Answer<FormList>(setup =>
		{
			// Once the menu has read the parameter's value.
			Ui.Answer<FormList>(menu =>
			{
				Ui.Answer<T>(edit);
				Ui.Call(menu, "ItemBtn_Edit_Click", row(menu), EventArgs.Empty);
				Ui.Call(menu, "btnClose_Click", null, EventArgs.Empty);
			}, menu => menu != setup && row(menu).Value != ucParamItemButton.defaultValue);
			Ui.Call(setup, "ItemBtn_Open_Click", Row(setup, r => r.XPath != null && r.XPath.EndsWith("'" + block + "']")), EventArgs.Empty);
			Ui.Call(setup, "btnClose_Click", null, EventArgs.Empty);
		});
		Ui.Call(app, "ProfibusSetupButton_Click", null, EventArgs.Empty);
	}

	/// <summary>In the app: opens the Service menu and runs the method of the label (its screen is answered by the caller).</summary>
	static void MethodInService(uProfibusApp app, string label)
	{
		Ui.Answer<FormList>(service =>
		{
			Ui.Call(service, "ItemBtn_Method_Click", Row(service, r => r.Text == label), EventArgs.Empty);
			Ui.Call(service, "btnClose_Click", null, EventArgs.Empty);
		});
		Ui.Call(app, "ProfibusServiceButton_Click", null, EventArgs.Empty);
	}

	[Fact]
	public void TheAppIsOfferedOnTheAppsPageOnlyWhenHostConfigAllowsProfibus()
	{
		Func<bool> offered = () => host.Get(() =>
		{
			using (var apps = new uApplication())
			{
				apps.Load(MainForm.AppEnabled);
				return Ui.Get<ucPanel>(apps, "ucPanel1").Controls.OfType<ucButton>().Any(b => b.Tag is uProfibusApp && b.Text == "PROFIBUS PA");
			}
		});
		FieldInfo features = typeof(Features).GetField("_entity", BindingFlags.Static | BindingFlags.NonPublic);
		string config = ApplicationEx.StartupPath + "/Profile/host.config";
		string shipped = System.IO.File.ReadAllText(config);
		Assert.True(offered());
		try
		{
			System.IO.File.WriteAllText(config, shipped.Replace("PROFIBUS = True", "PROFIBUS = False"));
			features.SetValue(null, Activator.CreateInstance(typeof(Features), true));
			Assert.False(offered());
		}
		finally
		{
			System.IO.File.WriteAllText(config, shipped);
			features.SetValue(null, Activator.CreateInstance(typeof(Features), true));
		}
	}

	[Fact]
	public void SearchingAndOpeningTheDeviceShowsItsPrimaryValueWithTheBusPowered()
	{
		device.Pressure = 250;
		string[] shown = null;
		byte supply = 0, bus = 0;
		InApp(app =>
		{
			shown = new[] { Ui.Get<ucDualButton>(app, "btnPANavi").TextLeft, Ui.Get<ucDualButton>(app, "btnPANavi").TextRight, Ui.Get<ucLabel>(app, "lblProcess").Text, Ui.Get<ucLabel>(app, "lblProcessUnit").Text };
			supply = Board.Device.Supply24V;
			bus = Board.Device.BusMode;
		}, app => Ui.Get<ucLabel>(app, "lblProcess").Text == "250.000");
		Assert.Equal(new[] { "PAPT-100", "Primary_Value", "250.000", "kPa" }, shown);
		Assert.Equal(new[] { (byte)Multimeter.DC24V.ON, (byte)Multimeter.BusConnectMode.PA }, new[] { supply, bus });
		// Leaving switches the supply off and releases the bus.
		Assert.Equal(new[] { (byte)Multimeter.DC24V.OFF, (byte)Multimeter.BusConnectMode.Normal }, new[] { Board.Device.Supply24V, Board.Device.BusMode });
		Assert.Null(uProfibusApp.PAEntity);
	}

	[Fact]
	public void ATextEditedInTheSetupMenuIsWrittenToTheDevice()
	{
		byte[] tag = { 0x01, 0x01, 0x01, 3 };
		string read = null;
		try
		{
			InApp(app => EditInSetup<FormEditForCharacter>(app, "PB", "TAG_DESC", edit =>
			{
				read = edit.KeyboardText;
				edit.KeyboardText = "PT-LINE-7";
				Ui.Call(edit, "btnDone_Click", null, EventArgs.Empty);
			}));
			Assert.Equal("PT-PA-01", read);
			Assert.Equal("PT-LINE-7".PadRight(32), Encoding.ASCII.GetString(device.Read(tag)));
		}
		finally
		{
			device.Write(tag.Concat(Encoding.ASCII.GetBytes("PT-PA-01".PadRight(32))).ToArray());
		}
	}

	[Fact]
	public void AnAddressOutsideTheParametersRangeIsRefusedAndOneWithinWrittenAfterAColdStart()
	{
		DialogResult refused = DialogResult.Retry, accepted = DialogResult.Retry;
		try
		{
			InApp(app => EditInSetup<FormEditForNumeric>(app, "PB", "ADDRESS", edit =>
			{
				edit.Value = 127;
				Ui.Call(edit, "btnDone_Click", null, EventArgs.Empty);
				refused = edit.DialogResult;
				edit.Value = 20;
				Ui.Call(edit, "btnDone_Click", null, EventArgs.Empty);
				accepted = edit.DialogResult;
			}));
			Assert.Equal(new[] { DialogResult.None, DialogResult.OK }, new[] { refused, accepted });
			Assert.Equal(20, device.Address);
		}
		finally
		{
			device.Address = 126;
		}
	}

	[Fact]
	public void AnAddressWriteAbortedWhileTheColdStartHasTheBusOffIsNotMadeAndTheBusIsPoweredAgain()
	{
		byte[] supply = null;
		try
		{
			InApp(app => EditInSetup<FormEditForNumeric>(app, "PB", "ADDRESS", edit =>
			{
				Ui.Answer<FormWaiting>(waiting => Ui.Call(waiting, "btnAbort_Click", null, EventArgs.Empty), waiting => uProfibusApp.SupplyMode == AngulusSupplyMode.Inactive);
				edit.Value = 20;
				Ui.Call(edit, "btnDone_Click", null, EventArgs.Empty);
				// Once the cold start would have ended and written.
				DateTime later = DateTime.Now.AddSeconds(4);
				Ui.Answer<FormEditForNumeric>(e =>
				{
					supply = new[] { Board.Device.Supply24V, Board.Device.BusMode };
					Ui.Call(e, "btnClose_Click", null, EventArgs.Empty);
				}, e => DateTime.Now > later);
			}));
			Assert.Equal(new[] { (byte)Multimeter.DC24V.ON, (byte)Multimeter.BusConnectMode.PA }, supply);
			Assert.Equal(126, device.Address);
		}
		finally
		{
			device.Address = 126;
		}
	}

	[Fact]
	public void TheStepSizeFollowsAUnitChosenOnTheScreen()
	{
		PressureUnit unit = null;
		string[] steps = null;
		Action<uProfibusApp, string> choose = (app, name) =>
		{
			Ui.Answer<PressureUnitsBox>(box => PressureUnitDialogTests.TapUnit(Ui.Get<ucPressureUnits>(box, "ucPressureUnits1"), name));
			Ui.Call(app, "lblPressureUnit_Click", null, EventArgs.Empty);
		};
		InApp(app =>
		{
			unit = Controller.Entity.PressureUnit;
			string before = Ui.Get<ucButton>(app, "btnSteppingSize").Text;
			choose(app, "bar");
			steps = new[] { before, Ui.Get<ucButton>(app, "btnSteppingSize").Text };
			choose(app, unit.Name);
		});
		Assert.Equal(PressureUnits.Convert(double.Parse(steps[0]), unit, PressureUnits.GetUnitByName("bar")), double.Parse(steps[1]), 4);
	}

	[Fact]
	public void AStructureFieldEditedInTheSetupMenuIsWrittenToTheDevice()
	{
		InApp(app => EditInSetup<FormEditForStructor>(app, "TB", "SCALE_IN", edit =>
		{
			Dialogs.Enter(1500);
			Ui.Call(edit, "btnValue_Click", edit.Controls.OfType<ucButton>().First(), EventArgs.Empty);
			Ui.Call(edit, "btnDone_Click", null, EventArgs.Empty);
		}));
		Assert.Equal(DataConverter.GetBytes(1500f).Concat(new byte[4]).ToArray(), device.Read(new byte[] { 0x01, 0x03, 0x01, 21 }));
	}

	[Fact]
	public void ASubmitServiceWritesItsValueToTheDeviceOnceConfirmed()
	{
		InApp(app =>
		{
			Ui.Answer<FormMethodSubmit>(submit => Ui.Call(submit, "btnDone_Click", null, EventArgs.Empty));
			MethodInService(app, "Reset_Factory_Trim");
		});
		Assert.Equal(new byte[] { 1 }, device.Read(new byte[] { 0x01, 0x03, 0x01, 22 }));
	}

	[Fact]
	public void ARemoteExitAfterTheScreenWasClosedLetsGoOfARemoteSearch()
	{
		InApp(app => { });
		using (var remote = new Remote())
		{
			remote.Send("APP:PROFIBUS:SUPPLYMODE PA");
			remote.Send("APP:PROFIBUS:SEARCH Start");
			Assert.True(Ptys.Within(10000, () => uProfibusApp.PAEntity != null && uProfibusApp.PAEntity.ConnectingDevices.Values.ToArray().Any(d => d != null)));
			remote.Send("APP:PROFIBUS:EXIT");
			Assert.Equal("2", remote.Ask("APP:PROFIBUS:SUPPLYMODE?"));
			Assert.Null(uProfibusApp.PAEntity);
		}
	}

	[Fact]
	public void ThePressureZeroServiceVentsAndZeroesTheDevicesPrimaryValue()
	{
		device.Pressure = 250;
		string zeroed = null;
		try
		{
			host.ControlTo(0.5f);
			InApp(app =>
			{
				// Without a window manager (Xvfb) no form is activated: the screen's reads, which
				// start on activation, are started here as the window system would.
				Action<Form> activated = zero => Ui.Call(zero, "FormServiceForPressureZero_Activated", null, EventArgs.Empty);
				Ui.Answer<FormServiceForPressureZero>(activated);
				Ui.Answer<FormServiceForPressureZero>(zero =>
				{
					Ui.Call(zero, "btnZero_Click", null, EventArgs.Empty);
					activated(zero);
					Ui.Answer<FormServiceForPressureZero>(done =>
					{
						zeroed = Ui.Get<ucParamItemButton>(done, "btnItem").Value;
						Ui.Call(done, "btnClose_Click", null, EventArgs.Empty);
					}, done => Ui.Get<ucParamItemButton>(done, "btnItem").Value == "0.000");
				}, zero => Ui.Get<ucParamItemButton>(zero, "btnItem").Value == "250.000");
				MethodInService(app, "Zero");
			});
			Assert.Equal("0.000", zeroed);
			Assert.Equal(ControlStatus.Vent, Controller.Entity.Status);
		}
		finally
		{
			// Lower calibration point: the pressure applied reads as itself again.
			device.Write(new byte[] { 0x01, 0x03, 0x01, 12 }.Concat(DataConverter.GetBytes(250f)).ToArray());
		}
	}

	[Fact]
	public void AControllerEventReachingTheClosedSensorTrimScreenIsDropped()
	{
		FormServiceForSensorTrim trim = null;
		InApp(app =>
		{
			Ui.Answer<FormServiceForSensorTrim>(t => Ui.Call(trim = t, "btnClose_Click", null, EventArgs.Empty));
			MethodInService(app, "Low_Trim");
		});
		// A change under way as the screen let go of the controller, on the controller's thread.
		Ui.Call(trim, "_Controller_OnControllingStatusChanged", Controller.Entity, ControlStatus.Measure);
	}
}

/// <summary>
/// The app's remote commands (APP:PROFIBUS:*), registered with the SCPI engine when the apps page
/// makes the app, through the host's socket server, on a program whose app screen has not been
/// opened.
/// </summary>
[Collection("COM4")]
public class ProfibusRemoteTests : IClassFixture<Host>
{
	readonly Host host;
	readonly PaDevice device = Board.Device.Pa.Device;

	public ProfibusRemoteTests(Host host)
	{
		this.host = host;
	}

	[Fact]
	public void TheDevicesOfARemoteSearchAreListedThroughTheSocketAlsoAfterAnAddressChange()
	{
		using (var remote = new Remote())
		{
			try
			{
				remote.Send("APP:PROFIBUS:SUPPLYMODE PA");
				Assert.Equal("1", remote.Ask("APP:PROFIBUS:SUPPLYMODE?"));
				remote.Send("APP:PROFIBUS:SEARCH Start");
				// Copied first (no enumeration): the search adds to the list meanwhile.
				Assert.True(Ptys.Within(10000, () => uProfibusApp.PAEntity != null && uProfibusApp.PAEntity.ConnectingDevices.Values.ToArray().Any(d => d != null)));
				Assert.Equal("1;126,Ronan,1234,PAPT-100", remote.Ask("APP:PROFIBUS:DEVICES?"));

				// The old address stays in the list with no device.
				remote.Send("APP:PROFIBUS:CONnect 126;:APP:PROFIBUS:ONLDEVice:PARAmeter ADDRESS, 20");
				Assert.Equal("1;020,Ronan,1234,PAPT-100", remote.Ask("APP:PROFIBUS:DEVICES?"));
				Assert.Equal("250.000;kPa", remote.Ask("APP:PROFIBUS:ONLDEVice:PROCess? PV"));
				remote.Send("APP:PROFIBUS:EXIT");
				Assert.True(Ptys.Within(10000, () => uProfibusApp.PAEntity == null), ScpiListener.Entity.GetItemFromErrorQueue());
			}
			finally
			{
				device.Address = 126;
				// A failed step leaves no device online for the next open of the app.
				if (uProfibusApp.PAEntity != null)
					host.Do(() => Ui.Get<ucPanel>(host.Form.Apps, "ucPanel1").Controls.OfType<ucButton>().Select(b => b.Tag).OfType<uProfibusApp>().Single().ExitProfibusApp(false));
			}
		}
	}
}
