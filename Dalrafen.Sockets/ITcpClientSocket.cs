/*
 * Wraps one accepted TcpClient. Go reads from it in a loop on its own thread, raises
 * OnTcpCommandReceived with each chunk it reads and itself as the reply socket, and on exit
 * removes itself from IEthernetTcpServer's client list. Send writes replies ending with the
 * terminator remembered from the latest received chunk. It holds a lock so that concurrent replies
 * do not interleave.
 */
using System;
using System.Net.Sockets;
using System.Text;

namespace Dalrafen.Sockets {
    public class ITcpClientSocket : ISocket {

        /// <summary>
        /// DPI520会将回车换行符'\r','\n'自动GetStream掉
        /// </summary>
        public static bool IsDpi520 = false;

        private object locker = new object();

        private TcpClient _client = null;

        private String terminator = String.Empty;

        public delegate void OnTcpCommandReceivedEventHandler(byte[] buffer, ISocket socket);
        public event OnTcpCommandReceivedEventHandler OnTcpCommandReceived;

        public ITcpClientSocket(TcpClient client) {
            _client = client;
        }

        public void Go() {
            Int32 bytesRead;
            Byte[] receiveBytes = new byte[32768];
            try {
                NetworkStream stream = _client.GetStream();
                // Read returns 0 when the peer closes, which ends the loop. Each Read result, up
                // to 32768 bytes, is handled as one message, whatever message boundaries the
                // sender used.
                while ((bytesRead = stream.Read(receiveBytes, 0, receiveBytes.Length)) != 0) {
                    String receivedDataString = Encoding.ASCII.GetString(receiveBytes, 0, bytesRead);

                    // This is the same terminator rule as in the UDP socket: "A\r\n" stores
                    // "\r\n", "A\0" stores "\0", and "A" stores empty.
                    if (receivedDataString.EndsWith("\r\n") || receivedDataString.EndsWith("\n\r")) {
                        terminator = receivedDataString.Substring(receivedDataString.Length - 2, 2);
                    }
                    else if (receivedDataString.EndsWith("\r") || receivedDataString.EndsWith("\n") || receivedDataString.EndsWith("\0")) {
                        terminator = receivedDataString[receivedDataString.Length - 1].ToString();
                    }
                    else terminator = String.Empty;

                    if (OnTcpCommandReceived != null) {
                        //Dpi520下自动GetStream掉回车符
                        if (IsDpi520) {
                            OnTcpCommandReceived(Encoding.ASCII.GetBytes(receivedDataString), this);
                        }
                        else OnTcpCommandReceived(Encoding.ASCII.GetBytes(receivedDataString.TrimEnd(new char[] { '\r', '\n', '\0' })), this);

                    }
                }
                _client.Close();
            } catch { }
            finally {
                // Runs after a normal close or any swallowed exception, so the server's count
                // drops once for each client.
                IEthernetTcpServer.RemoveTcpClient(this);
            }
        }

        #region ISocket 成员

        /// <summary>
        /// Send("OK") after receiving "A\n" writes "OK\n" to the stream.
        /// </summary>
        public void Send(string message) {
            lock (locker) {
                if (String.IsNullOrEmpty(message)) return;

                Byte[] sendBytes = Encoding.ASCII.GetBytes(message + terminator);
                NetworkStream networkStream = _client.GetStream();
                
                networkStream.Write(sendBytes, 0, sendBytes.Length);
            }
        }

        public void Send(byte[] bytes) {
            lock (locker) {
                if( bytes==null || bytes.Length==0 ) return;
                NetworkStream networkStream = _client.GetStream();

                networkStream.Write(bytes, 0, bytes.Length);
            }
        }
        #endregion
    }
}
