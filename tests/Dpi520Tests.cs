using System;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BradaTia.Instrument.Controllers;
using BradaTia.Profile;
using BradaTia.Windows.Forms;
using Dalrafen;
using Dalrafen.Instructions.Base;
using Xunit;

/// <summary>
/// The DPI520 command set as InstructionManager loads it from Profile\Instructions.config
/// when chosen, through the host's socket server on the stand-in controller. Each write ends in
/// the terminator the plug-in drops (Remote's "\n"); a CR before it asks for the status line.
/// </summary>
[Collection("COM4")]
public class Dpi520Tests : IClassFixture<Host>, IDisposable
{
	readonly Controller controller = Controller.Entity;
	readonly iProfile instructions = new iProfile(InstructionManager.INSTRUCTIONS_CONFIG_PATH);
	readonly Remote remote;

	public Dpi520Tests(Host host)
	{
		InstructionManager.LoadInstruction("DPI520", new ScpiInstruction());
		Assert.Equal("DPI520", InstructionManager.Instruction.GetInstructionName());
		remote = new Remote();
	}

	[Fact]
	public void ASetPointIsControlledToAndTheStatusReadGivesThePressureAndTheControlState()
	{
		try
		{
			remote.Send("P0.5");
			Assert.True(Ptys.Within(5000, () => controller.IsStabled && Math.Abs(controller.Pressure - 0.5f) < 1e-4));
			string reply = Body(remote.Ask("N0\r"));
			Assert.Equal(0.5, float.Parse(reply.Substring(0, 7), CultureInfo.InvariantCulture), 3);
			Assert.Equal("LOCR0S0D0", reply.Substring(7));
			Assert.Equal("LOCR0S0D0C1I0F20", Body(remote.Ask("N2\r")));
			// A set point reads the same where the host's decimal mark is a comma.
			Type factory = InstructionManager.Instruction.GetType().Assembly.GetType("Dalrafen.Instructions.DPI520.DpiCommandFactory");
			Ui.InCulture("de-DE", () => Assert.Equal(0.5f, Ui.Get<float>(((System.Collections.IList)factory.GetMethod("ParseCommands").Invoke(null, new object[] { "P0.5" }))[0], "ParaValue")));
		}
		finally
		{
			remote.Send("C0");
			Assert.True(Ptys.Within(3000, () => controller.Status == ControlStatus.Vent && controller.Pressure == 0f));
		}
	}

	[Fact]
	public void CommandsInOneLineKeepTheirNumbersAndTheUnitIsChosenOnScaleS3()
	{
		try
		{
			Assert.EndsWith("U   bar", Body(remote.Ask("S3U5N4\r")));
			Assert.Equal("bar", controller.PressureUnit.Name);
		}
		finally
		{
			Assert.EndsWith("LOCR0S0D0", Body(remote.Ask("U3S0N0\r")));
			Assert.Equal("MPa", controller.PressureUnit.Name);
		}
	}

	[Fact]
	public void AWrongChecksumIsAnsweredWithItsErrorAsTheChecksumModeSays()
	{
		try
		{
			// Auto, as shipped: a correct checksum runs the line, a wrong one runs nothing and sets @81.
			string value = Body(remote.Ask("N1|27\r"));
			Assert.Equal(7, value.Length);
			remote.Send("N0|99");
			Thread.Sleep(300);
			Assert.EndsWith("@81", Body(remote.Ask("")));

			// Always: a line without a checksum is refused too.
			Reload("Always");
			remote.Send("N0");
			Thread.Sleep(300);
			Assert.EndsWith("@81", Body(remote.Ask("\r|13")));

			// None: the checksum is not checked, and the reply carries none.
			Reload("None");
			Assert.DoesNotContain("|", remote.Ask("N1|00\r"));
		}
		finally
		{
			Reload("Auto");
			remote.Ask("N0\r");
		}
	}

	[Fact]
	public void AReplyToAClientThatHasGoneLeavesTheCommandWorkerRunning()
	{
		using (var gone = new TcpClient("127.0.0.1", 8000))
		{
			byte[] line = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("I0", 50)) + "\r\n");
			gone.GetStream().Write(line, 0, line.Length);
		}
		Thread.Sleep(1500);
		Assert.EndsWith("S0D0", Body(remote.Ask("N0\r")));
	}

	public void Dispose()
	{
		remote.Dispose();
		InstructionManager.LoadInstruction(ApplicationEx.InstructionName, new ScpiInstruction());
	}

	/// <summary>Loads the plug-in again with the checksum mode of its section.</summary>
	void Reload(string mode)
	{
		instructions.SetValue("DPI520", "CheckSumMode", mode);
		InstructionManager.LoadInstruction("DPI520", new ScpiInstruction());
	}

	/// <summary>The reply without its checksum, which is the sum of the body's ASCII codes modulo 100.</summary>
	static string Body(string reply)
	{
		int bar = reply.LastIndexOf('|');
		Assert.Equal(reply.Substring(bar + 1), (reply.Substring(0, bar).Sum(c => (int)c) % 100).ToString("00"));
		return reply.Substring(0, bar);
	}
}
