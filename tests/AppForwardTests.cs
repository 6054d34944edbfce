using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using App.Forward;
using Xunit;

public class AppForwardTests
{
	static object Get(object o, string name) => Ui.Get<object>(o, name);
	static void Call(object o, string name, params object[] args) => Ui.Call(o, name, args);

	[Fact]
	public void ForwardsBothWaysBetweenPcAndBoard()
	{
		using (new Ptys("COM3", "COM4"))
		using (var form = new Entry())
		{
			Call(form, "OnLoad", EventArgs.Empty);
			Assert.Equal("Forwarding...", ((Label)Get(form, "label1")).Text);
			using (SerialPort pc = Ptys.Peer("COM3"))
			using (SerialPort board = Ptys.Peer("COM4"))
			{
				// Mono never raises DataReceived, so the handlers are called as the port would.
				pc.Write(new byte[] { 1, 2, 3 }, 0, 3);
				Thread.Sleep(200);
				Call(form, "serialPC_DataReceived", Get(form, "serialPC"), null);
				Assert.Equal(new byte[] { 1, 2, 3 }, Ptys.Read(board, 3));

				board.Write("ok");
				Thread.Sleep(200);
				Call(form, "serialBoard_DataReceived", Get(form, "serialBoard"), null);
				Assert.Equal("ok", System.Text.Encoding.ASCII.GetString(Ptys.Read(pc, 2)));

				// What comes from the board once the PC port is closed (as Close does first) is dropped.
				((SerialPort)Get(form, "serialPC")).Close();
				board.Write("x");
				Thread.Sleep(200);
				Call(form, "serialBoard_DataReceived", Get(form, "serialBoard"), null);
			}
			Call(form, "btnClosePC_Click", null, EventArgs.Empty);
		}
	}

	[Fact]
	public void WhenTheBoardPortFailsToOpenAtStartThePcPortIsClosedAgain()
	{
		using (new Ptys("COM3"))
		using (var form = new Entry())
		{
			Call(form, "OnLoad", EventArgs.Empty);
			Assert.NotEqual("Forwarding...", ((Label)Get(form, "label1")).Text);
			Assert.False(((SerialPort)Get(form, "serialPC")).IsOpen);
		}
	}

	[Fact]
	public void OpenUsesTheChosenSettingsAndCloseReleasesThePorts()
	{
		using (new Ptys("COM3", "COM4"))
		using (var form = new Entry())
		{
			Choose(form, "Board", "COM4", "115200", "Even", "7");
			Choose(form, "PC", "COM3", "9600", "None", "8");
			Call(form, "btnOpenPC_Click", null, EventArgs.Empty);
			var board = (SerialPort)Get(form, "serialBoard");
			var pc = (SerialPort)Get(form, "serialPC");
			Assert.True(board.IsOpen && pc.IsOpen);
			Assert.Equal(new object[] { 115200, Parity.Even, 7, StopBits.One }, new object[] { board.BaudRate, board.Parity, board.DataBits, board.StopBits });
			Assert.Equal(9600, pc.BaudRate);
			Assert.False(((Button)Get(form, "btnOpen")).Enabled);

			Call(form, "btnClosePC_Click", null, EventArgs.Empty);
			Assert.False(board.IsOpen || pc.IsOpen);
			Assert.True(((Button)Get(form, "btnOpen")).Enabled);
		}
	}

	static void Choose(Entry form, string side, string port, string baud, string parity, string dataBits)
	{
		// The port list comes from SerialPort.GetPortNames, which does not list the ptys.
		var cbPort = (ComboBox)Get(form, "cbPort_" + side);
		cbPort.SelectedIndex = cbPort.Items.Add(port);
		((ComboBox)Get(form, "cbBoardRate_" + side)).SelectedItem = baud;
		((ComboBox)Get(form, "cbParity_" + side)).SelectedItem = parity;
		((ComboBox)Get(form, "cbDataBits_" + side)).SelectedItem = dataBits;
		((ComboBox)Get(form, side == "PC" ? "cbStopBits_PC" : "cbSopBits_Board")).SelectedItem = "1";
	}
}
