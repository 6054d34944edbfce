using System;
using System.IO.Ports;
using System.Text;

namespace BradaTia.Net.WIFI
{
    /// <summary>
    /// The WLAN module, a serial device on COM5 (115200 baud) that carries remote commands over
    /// the wireless network.
    /// </summary>
    public class WLAN
    {
        private static WLAN entity = new WLAN();

        public static WLAN Entity
        {
            get { return entity; }
        }

        private readonly SerialPort port = new SerialPort("COM5", 115200, Parity.None, 8, StopBits.One);
        private readonly object locker = new object();

        private WLAN()
        {
            Open();
        }

        public bool IsOpen
        {
            get { return port.IsOpen; }
        }

        private void Open()
        {
            try
            {
                port.Open();
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(typeof(WLAN), ex.Message);
            }
        }

        public void Send(string message)
        {
            Send(Encoding.ASCII.GetBytes(message));
        }

        /// <summary>Dropped while the module is not open.</summary>
        public void Send(byte[] bytes)
        {
            lock (locker)
            {
                if (IsOpen) port.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>Drops what is buffered on the link, both ways.</summary>
        public void NetworkReset()
        {
            lock (locker)
            {
                port.DiscardInBuffer();
                port.DiscardOutBuffer();
            }
        }

        /// <summary>Closes the module's port and opens it again.</summary>
        public void SoftwareReset()
        {
            lock (locker)
            {
                port.Close();
                Open();
            }
        }
    }
}
