using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using BradaTia.Instrument.Controllers;
using BradaTia.Pressure;
using BradaTia.Protocols.SCPI;
using BradaTia.Windows.Forms;
using Dalrafen;
using Dalrafen.Instructions.Base;
using Xunit;

/// <summary>A client of the host's TCP server on 127.0.0.1:8000: one line a write, the reply read to its line end.</summary>
sealed class Remote : IDisposable
{
	readonly TcpClient client = new TcpClient { NoDelay = true, ReceiveTimeout = 5000 };
	readonly StreamReader reader;

	public Remote()
	{
		client.Connect("127.0.0.1", 8000);
		reader = new StreamReader(client.GetStream(), Encoding.ASCII);
	}

	public void Send(string line)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(line + "\n");
		client.GetStream().Write(bytes, 0, bytes.Length);
	}

	public string Ask(string line)
	{
		Send(line);
		return reader.ReadLine();
	}

	public void Dispose()
	{
		client.Close();
	}
}

/// <summary>
/// Remote control of Dalrafen.exe as it starts, through its socket server: PACE as host.config
/// ships it chooses, on the stand-in controller.
/// </summary>
[Collection("COM4")]
public class RemoteTests : IClassFixture<Host>, IDisposable
{
	readonly ScpiListener scpi = ScpiListener.Entity;
	readonly Controller controller = Controller.Entity;
	readonly Remote remote = new Remote();

	public RemoteTests(Host host)
	{
		scpi.ClearErrorQueue();
	}

	[Fact]
	public void TheCommonCommandsIdentifyTheHostAndKeepTheStatusRegisters()
	{
		Assert.StartsWith("'?',MPC-HOST V", remote.Ask("*IDN?"));
		using (var udp = new UdpClient())
		{
			udp.Client.ReceiveTimeout = 5000;
			udp.Send(Encoding.ASCII.GetBytes("*IDN?\n"), 6, "127.0.0.1", 8000);
			var from = new IPEndPoint(IPAddress.Any, 0);
			Assert.StartsWith("'?',MPC-HOST V", Encoding.ASCII.GetString(udp.Receive(ref from)));
		}

		remote.Send("*CLS");
		Assert.Equal("0", remote.Ask("*ESR?"));
		remote.Send("*ESE 36");
		Assert.Equal("36", remote.Ask("*ESE?"));
		remote.Send("*ESE 185;:NOPE");
		// Error queue and standard event (a command error) summed in the status byte, and a service request.
		Assert.Equal(0x64, int.Parse(remote.Ask("*STB?")) & 0x64);
		Assert.Equal("32", remote.Ask("*ESR?"));
		Assert.Equal("0", remote.Ask("*ESR?"));
	}

	[Fact]
	public void TheErrorQueueGivesAnUnknownCommandsErrorThenNothingAndOverflowsIntoItsLastEntry()
	{
		remote.Send(":SYST:NOPE 1");
		Assert.Equal(":SYST:ERR -113, Undefined header;:SYST:NOPE 1 ", remote.Ask(":SYST:ERR?"));
		Assert.Equal(":SYST:ERR ", remote.Ask(":SYSTem:ERRor:NEXT?"));

		remote.Send(string.Join(";", Enumerable.Repeat(":NOPE", 51)));
		for (int i = 0; i < 49; i++)
			Assert.Equal(":SYST:ERR -113, Undefined header;:NOPE ", remote.Ask(":SYST:ERR?"));
		Assert.Equal(":SYST:ERR -350, Queue overflow ", remote.Ask(":SYST:ERR?"));
		Assert.Equal(":SYST:ERR ", remote.Ask(":SYST:ERR?"));
	}

	[Fact]
	public void TheSensedPressureFollowsTheSourceSetPointOnceTheOutputIsOn()
	{
		try
		{
			Assert.Equal(controller.Pressure, Reading(remote.Ask(":SENS:PRES?"), ":SENS:PRES "), 3);
			remote.Send(":SOUR:PRES 0.5");
			remote.Send(":OUTP:STAT ON");
			Assert.True(Ptys.Within(5000, () => controller.IsStabled && Math.Abs(controller.Pressure - 0.5f) < 1e-4));
			Assert.Equal(":OUTP:STAT 1", remote.Ask(":OUTP:STAT?"));
			Assert.Equal(":SOUR:PRES:LEV:IMM:AMPL 0.5", remote.Ask(":SOUR:PRES?"));
			Assert.Equal(0.5, Reading(remote.Ask(":SENS:PRES?"), ":SENS:PRES "), 3);

			remote.Send(":SOUR:PRES 5");
			Assert.StartsWith(":SYST:ERR -222, Data out of range;:SOUR:PRES 5", remote.Ask(":SYST:ERR?"));
			Assert.Equal(0.5f, controller.TargetPressure);
		}
		finally
		{
			remote.Send(":SOUR:PRES:VENT 1");
			Assert.True(Ptys.Within(3000, () => controller.Status == ControlStatus.Vent && controller.Pressure == 0f));
		}
	}

	[Fact]
	public void TheUnitIsChangedByNameAndACustomUnitDefinedInItsSlot()
	{
		PressureUnit custom = PressureUnits.Customs[1];
		string name = custom.Name;
		double factor = custom.Factor;
		try
		{
			remote.Send(":UNIT bar");
			Assert.Equal(":UNIT:PRES BAR", remote.Ask(":UNIT?"));
			Assert.Equal("bar", controller.PressureUnit.Name);

			remote.Send(":UNIT:DEF2 \"psx\",2.5");
			Assert.Equal(":UNIT:PRES:DEF psx,2.5", remote.Ask(":UNIT:DEF2?"));
			remote.Send(":UNIT psx");
			Assert.True(Ptys.Within(2000, () => controller.PressureUnit == custom));
			// Five custom units: a sixth slot is out of range.
			remote.Send(":UNIT:DEF6 x,1");
			Assert.StartsWith(":SYST:ERR -222, Data out of range;:UNIT:DEF6 x,1", remote.Ask(":SYST:ERR?"));
		}
		finally
		{
			remote.Send(string.Format(CultureInfo.InvariantCulture, ":UNIT MPa;:UNIT:DEF2 {0},{1}", name, factor));
			remote.Ask(":UNIT?");
			Assert.Equal("MPa", controller.PressureUnit.Name);
		}
	}

	[Fact]
	public void TheHeadCorrectionTakesADensityInKilogramsPerCubicMetreAndTheOffsetStateIsItsOwn()
	{
		try
		{
			remote.Send(":SENS:CORR:HEAD 1.2,0.5;:SENS:CORR:HEAD:STAT OFF;:SENS:CORR:OFFS:STAT ON");
			Assert.Equal(":SENS:PRES:CORR:OFFS:STAT 1", remote.Ask(":SENS:CORR:OFFS:STAT?"));
			Assert.Equal(":SENS:PRES:CORR:HEAD:STAT 0", remote.Ask(":SENS:CORR:HEAD:STAT?"));
			var head = new GasHead();
			head.Load();
			Assert.Equal(new object[] { DensityType.Other, 1.2, 50.0 }, new object[] { head.DensityType, head.CustomDensity, head.Height });
		}
		finally
		{
			remote.Ask(":SENS:CORR:HEAD AIR,0;:SENS:CORR:OFFS:STAT OFF;:SENS:CORR:OFFS:STAT?");
		}
	}

	[Fact]
	public void TheGrammarTakesOptionalNodesNumericSuffixesAndOptionalParameters()
	{
		Assert.Equal(remote.Ask(":SOURce1:PRESsure:LEVel:IMMediate:AMPLitude?"), remote.Ask("sour?"));
		Assert.Equal(":INST:SN SPMM260001", remote.Ask(":INST:SN2?"));
		Assert.Equal(":INST:SN ?", remote.Ask(":INST:SN?"));
		Assert.Equal(":SENS:PRES:RES " + controller.Digits, remote.Ask(":SENS:PRES:RES?"));
		Assert.Equal(":SENS:PRES:RES " + controller.ControllingModule.MaxDigit, remote.Ask(":SENS:PRES:RES? MAX"));

		remote.Send(":INST:SN8?;:SENS:PRES:RES? MAX,1");
		Assert.StartsWith(":SYST:ERR -114, Header suffix out of range;:INST:SN8?", remote.Ask(":SYST:ERR?"));
		Assert.StartsWith(":SYST:ERR -108, Parameter not allowed;:SENS:PRES:RES? MAX,1", remote.Ask(":SYST:ERR?"));
	}

	public void Dispose()
	{
		remote.Dispose();
	}

	static float Reading(string reply, string header)
	{
		Assert.StartsWith(header, reply);
		return float.Parse(reply.Substring(header.Length), CultureInfo.InvariantCulture);
	}

	[Fact]
	public void WithNoInstructionChosenTheDefaultScpiAnswersWhatIsRegisteredAndQueuesAnUnknownLine()
	{
		InstructionManager.LoadInstruction("", new ScpiInstruction());
		try
		{
			Assert.Equal("SCPI", InstructionManager.Instruction.GetInstructionName());
			scpi.AddCommands(new SCommand("APP:TEST:ECHO? <UnquoStr>", info => scpi.WriteToOutBuffer(info.ParamInfo[0].Value)));
			Assert.Equal("a;b", remote.Ask("APP:TEST:ECHO? a;app:test:echo? b"));
			remote.Send("*IDN?");
			string error = null;
			Assert.True(Ptys.Within(3000, () => (error = scpi.GetItemFromErrorQueue()) != null));
			Assert.Equal("-113,\"Undefined header;*IDN?\"", error);
		}
		finally
		{
			InstructionManager.LoadInstruction(ApplicationEx.InstructionName, new ScpiInstruction());
		}
	}
}
