/*
 * Bridges two serial ports, copying every byte received on one to the other in both directions.
 * The constructor fills the port pickers and builds both ports with fixed defaults, then OnLoad
 * opens them and mirrors their settings into the combo boxes. Each DataReceived handler reads what
 * is buffered and writes it to the opposite port, so forwarding runs whenever both ports are open.
 * Double-clicking the form toggles both ports, while the Settings button reveals panels whose
 * selections btnOpenPC_Click applies before reopening.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
namespace App.Forward
{
	public partial class Entry : Form
	{
		private System.IO.Ports.SerialPort serialPC = new System.IO.Ports.SerialPort();
		private System.IO.Ports.SerialPort serialBoard = new System.IO.Ports.SerialPort();
		/// <summary>
		/// Tracks whether the double-click toggle last opened the ports; only OnLoad and
		/// Entry_DoubleClick change it.
		/// </summary>
		private bool openFlag = false;
		/// <summary>
		/// Visibility state of the settings panels and the Open and Close buttons, flipped by
		/// button1_Click.
		/// </summary>
		private bool flag = false;


		public Entry()
		{
			InitializeComponent();
			// Each port name found on the machine is added to both pickers, after the items the
			// designer already added.
			string[] portNames = System.IO.Ports.SerialPort.GetPortNames();
			foreach (string portName in portNames)
			{
				cbPort_Board.Items.Add(portName);
				cbPort_PC.Items.Add(portName);
			}
			// These replace the field initializers, so both ports start at 57600 baud, no parity
			// and 8 data bits.
			serialPC = new SerialPort("COM3", 57600, Parity.None, 8);
			serialPC.ReadTimeout = 1;
			serialBoard = new SerialPort("COM4", 57600, Parity.None, 8);
			serialBoard.ReadTimeout = 1;
			serialPC.DataReceived += new SerialDataReceivedEventHandler(serialPC_DataReceived);
			serialBoard.DataReceived += new SerialDataReceivedEventHandler(serialBoard_DataReceived);
		}

		protected override void OnLoad(EventArgs e)
		{
			try
			{
				System.Threading.Thread.Sleep(1000);
				serialPC.Open();
				serialBoard.Open();
				openFlag = true;
				label1.Text = "Forwarding...";
				btnOpen.Enabled = false;
				FreshCommbox(cbPort_Board, serialBoard.PortName);
				FreshCommbox(cbBoardRate_Board, serialBoard.BaudRate);
				FreshCommbox(cbParity_Board, serialBoard.Parity);
				FreshCommbox(cbDataBits_Board, serialBoard.DataBits);
				// StopBits is passed as its numeric enum value, so One is matched against "1" and
				// Two against "2".
				FreshCommbox(cbSopBits_Board, (int)serialBoard.StopBits);
				FreshCommbox(cbPort_PC, serialPC.PortName);
				FreshCommbox(cbBoardRate_PC, serialPC.BaudRate);
				FreshCommbox(cbParity_PC, serialPC.Parity);
				FreshCommbox(cbDataBits_PC, serialPC.DataBits);
				FreshCommbox(cbStopBits_PC, (int)serialPC.StopBits);
				panel1.Enabled = false;
				panel2.Enabled = false;
			}
			catch (Exception ex)
			{
				if (serialPC.IsOpen)
					serialPC.Close();
				label1.Text = ex.Message;
			}
		}

		/// <summary>
		/// Selects the first item whose text equals the value's text, ignoring case; for example,
		/// BaudRate 57600 selects "57600". With no match, the selection is left unchanged.
		/// </summary>
		private void FreshCommbox(ComboBox cbox, object value)
		{
			for (int i = 0; i < cbox.Items.Count; i++)
			{
				if (string.Equals(cbox.Items[i].ToString(), value.ToString(), StringComparison.OrdinalIgnoreCase))
				{
					cbox.SelectedIndex = i;
					return;
				}
			}
		}

		private void serialBoard_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			// Raised on the serial port's event thread; it reads exactly the bytes buffered at
			// this moment and forwards them to the PC port.
			SerialPort port = sender as SerialPort;
			int n = port.BytesToRead;
			byte[] buf = new byte[n];
			port.Read(buf, 0, n);
			try
			{
				// If the PC port is closed, Write throws InvalidOperationException and this chunk
				// is dropped.
				serialPC.Write(buf, 0, buf.Length);
			}
			catch (InvalidOperationException)
			{
			}
		}

		/// <summary>
		/// Mirror of serialBoard_DataReceived for the PC-to-board direction.
		/// </summary>
		private void serialPC_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			SerialPort port = sender as SerialPort;
			int n = port.BytesToRead;
			byte[] buf = new byte[n];
			port.Read(buf, 0, n);
			try
			{
				serialBoard.Write(buf, 0, buf.Length);
			}
			catch (InvalidOperationException)
			{
			}
		}

		private void Entry_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				// Opens or closes both ports together and shows the state in label1; an exception
				// leaves openFlag as it was.
				if (!openFlag)
				{
					serialPC.Open();
					serialBoard.Open();
					openFlag = true;
					label1.Text = "Forwarding...";
				}
				else
				{
					serialPC.Close();
					serialBoard.Close();
					openFlag = false;
					label1.Text = "Forward Stop";
				}
			}
			catch (Exception ex)
			{
				label1.Text = ex.Message;
			}
		}


		private void button1_Click(object sender, EventArgs e)
		{
			flag = !flag;
			// The chained assignment shows or hides both panels and both buttons together.
			panel2.Visible = panel1.Visible = btnOpen.Visible = btnClose.Visible = flag;
		}

		private void btnOpenPC_Click(object sender, EventArgs e)
		{
			try
			{
				// A null SelectedItem makes ToString throw, and the message box reports it;
				// numeric text such as "2" parses to the StopBits member with that value.
				serialBoard.PortName = cbPort_Board.SelectedItem.ToString();
				serialBoard.BaudRate = int.Parse(cbBoardRate_Board.SelectedItem.ToString());
				serialBoard.Parity = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity), cbParity_Board.SelectedItem.ToString(), true);
				serialBoard.StopBits = (StopBits)Enum.Parse(typeof(StopBits), cbSopBits_Board.SelectedItem.ToString(), true);
				serialBoard.DataBits = int.Parse(cbDataBits_Board.SelectedItem.ToString());


				serialPC.PortName = cbPort_PC.SelectedItem.ToString();
				serialPC.BaudRate = int.Parse(cbBoardRate_PC.SelectedItem.ToString());
				serialPC.Parity = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity), cbParity_PC.SelectedItem.ToString(), true);
				serialPC.StopBits = (StopBits)Enum.Parse(typeof(StopBits), cbStopBits_PC.SelectedItem.ToString(), true);
				serialPC.DataBits = int.Parse(cbDataBits_PC.SelectedItem.ToString());
				// All settings are assigned before Open, because PortName cannot be changed while
				// a port is open.
				serialBoard.Open();
				serialPC.Open();
				btnOpen.Enabled = false;
				panel1.Enabled = panel2.Enabled = false;

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}



		private void btnClosePC_Click(object sender, EventArgs e)
		{
			try
			{

				serialPC.Close();
				serialBoard.Close();
				// Re-enabling the panels lets the settings be edited and applied again.
				btnOpen.Enabled = true;
				panel1.Enabled = panel2.Enabled = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}


	}
}
