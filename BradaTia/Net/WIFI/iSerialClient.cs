using System;
using System.IO.Ports;
using System.Text;
using BradaTia.Profile;
using BradaTia.Windows.Forms;

namespace BradaTia.Net.WIFI
{
    /// <summary>
    /// The remote-control serial port (COM2), on which the remote command sets answer. Baud rate
    /// and parity come from Profile\Serialport.config, section SerialPort.
    /// </summary>
    public class iSerialClient
    {
        private static iSerialClient entity = new iSerialClient();

        public static iSerialClient Entity
        {
            get { return entity; }
        }

        private readonly SerialPort port;
        private readonly object locker = new object();

        private iSerialClient()
        {
            iProfile profile = new iProfile(string.Format(@"{0}\Profile\Serialport.config", ApplicationEx.StartupPath));
            port = new SerialPort("COM2", int.Parse(profile.GetValue("SerialPort", "Baudrate", "9600")),
                (Parity)Enum.Parse(typeof(Parity), profile.GetValue("SerialPort", "Parity", "None"), true), 8, StopBits.One);
        }

        /// <summary>True while a DPI520 command set is in use.</summary>
        public bool IsDpi520 { get; set; }

        public int BaudRate
        {
            get { return port.BaudRate; }
            set { port.BaudRate = value; }
        }

        public Parity Parity
        {
            get { return port.Parity; }
            set { port.Parity = value; }
        }

        public void Send(string message)
        {
            Send(Encoding.ASCII.GetBytes(message));
        }

        /// <summary>
        /// Opens the port on first use; without a port the message is dropped and logged.
        /// </summary>
        public void Send(byte[] bytes)
        {
            lock (locker)
            {
                try
                {
                    if (!port.IsOpen) port.Open();
                    port.Write(bytes, 0, bytes.Length);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteError(typeof(iSerialClient), ex.Message);
                }
            }
        }
    }
}
