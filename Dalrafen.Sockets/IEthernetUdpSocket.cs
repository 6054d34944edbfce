/*
 * Listens for UDP datagrams on a port on a background thread and raises OnUdpCommandReceived for
 * each non-empty one, passing itself as the reply socket. Each datagram sets two pieces of shared
 * state: the sender's endpoint, which replies go to, and the line ending the datagram used, which
 * string replies append. A reply therefore goes to the latest sender, ending the way that sender's
 * message did.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BradaTia.OS;

namespace Dalrafen.Sockets {
    public class IEthernetUdpSocket : ISocket {
        public delegate void OnUdpCommandReceivedEventHandler(byte[] buffer, ISocket socket);
        public event OnUdpCommandReceivedEventHandler OnUdpCommandReceived;

        /// <summary>
        /// DPI520会将回车换行符'\r','\n'自动GetStream掉
        /// </summary>
        public static bool IsDpi520 = false;

        private object locker = new object();

        Thread t = null;

        public int Port {
            get {
                return _Port;
            }
        }


        private int _Port = 8000;

        private UdpClient client = null;

        /// <summary>
        /// Every Receive overwrites this, and both Send overloads use it as the destination.
        /// </summary>
        private IPEndPoint sourceIpAddress = new IPEndPoint(IPAddress.Any, 0);

        /// <summary>
        /// Holds "\r\n", "\n\r", "\r", "\n", "\0" or empty, taken from the latest datagram.
        /// </summary>
        private String terminator = String.Empty;

        public IEthernetUdpSocket(int port) {
            _Port = port;
        }

        public void Start() {
            t = new Thread(new ThreadStart(Ongoing));
            t.Start();
        }

        public void Stop() {
            try { t.Abort(); }
            catch { }
            if (client != null) client.Close();
        }
        private void Ongoing() {
            // Both Send overloads use this socket, so they work only after the listener thread has
            // bound it.
            client = new UdpClient(new IPEndPoint(IPAddress.Any, Port));
            while (true) {
                Byte[] receiveBytes;
                try { receiveBytes = client.Receive(ref sourceIpAddress); }
                catch (SocketException ex) {
                    // A connection reset reported by Receive is skipped, since Windows can raise
                    // one on UDP after an earlier send was refused. Any other socket error ends
                    // the thread.
                    if (ex.SocketErrorCode == SocketError.ConnectionReset) continue;
                    throw;
                }

                if (receiveBytes != null && receiveBytes.Length > 0) {
                    String receivedDataString = Encoding.ASCII.GetString(receiveBytes, 0, receiveBytes.Length);

                    // Two-character endings are checked first. For "PING\r\n" the terminator is
                    // "\r\n", while "PING\r" gives "\r".
                    if (receivedDataString.EndsWith("\r\n") || receivedDataString.EndsWith("\n\r")) {
                        terminator = receivedDataString.Substring(receivedDataString.Length - 2, 2);
                    }
                    else if (receivedDataString.EndsWith("\r") || receivedDataString.EndsWith("\n") || receivedDataString.EndsWith("\0")) {
                        terminator = receivedDataString[receivedDataString.Length - 1].ToString();
                    }
                    else terminator = String.Empty;

                    // Unless IsDpi520 is set, all trailing CR, LF and NUL characters are trimmed
                    // before the event is raised, so "PING\r\n" arrives as the bytes of "PING".
                    if (OnUdpCommandReceived != null) {
                        //Dpi520下自动GetStream掉回车符
                        if( IsDpi520) {
                            OnUdpCommandReceived(Encoding.ASCII.GetBytes(receivedDataString), this);
                        }
                        else OnUdpCommandReceived(Encoding.ASCII.GetBytes(receivedDataString.TrimEnd(new char[]{'\r','\n','\0'})), this);
                    }
                }
            }
        }

        #region ISocket 成员


        public void Send(string message) {
            lock (locker) {
                if (String.IsNullOrEmpty(message)) return;
                // Appends the terminator stored from the latest datagram, so Send("OK") after
                // "PING\r\n" sends "OK\r\n".
                Byte[] sendBytes = Encoding.ASCII.GetBytes(message + terminator);
                client.Send(sendBytes, sendBytes.Length, sourceIpAddress);
            }
        }

        public void Send(byte[] bytes) {
            lock (locker) {
                if (bytes == null || bytes.Length == 0) return;
                client.Send(bytes, bytes.Length, sourceIpAddress);
            }
        }
        #endregion
    }
}
