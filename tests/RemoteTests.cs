using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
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

/// <summary>Remote control of Dalrafen.exe as it starts, through its socket server.</summary>
[Collection("COM4")]
public class RemoteTests : IClassFixture<Host>
{
	readonly ScpiListener scpi = ScpiListener.Entity;

	public RemoteTests(Host host)
	{
		scpi.ClearErrorQueue();
	}

	[Fact]
	public void WithNoInstructionChosenTheDefaultScpiAnswersWhatIsRegisteredAndQueuesAnUnknownLine()
	{
		InstructionManager.LoadInstruction("", new ScpiInstruction());
		try
		{
			Assert.Equal("SCPI", InstructionManager.Instruction.GetInstructionName());
			scpi.AddCommands(new SCommand("APP:TEST:ECHO? <UnquoStr>", info => scpi.WriteToOutBuffer(info.ParamInfo[0].Value)));
			using (var remote = new Remote())
			{
				Assert.Equal("a;b", remote.Ask("APP:TEST:ECHO? a;app:test:echo? b"));
				remote.Send("APP:TEST:NONE");
				string error = null;
				Assert.True(Ptys.Within(3000, () => (error = scpi.GetItemFromErrorQueue()) != null));
				Assert.Equal("-113,\"Undefined header;APP:TEST:NONE\"", error);
			}
		}
		finally
		{
			InstructionManager.LoadInstruction(ApplicationEx.InstructionName, new ScpiInstruction());
		}
	}
}
