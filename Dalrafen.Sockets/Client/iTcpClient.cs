/*
 * Extends TcpClient with a connect call that reports success as a bool, and a blocking
 * request-reply call. Send writes an ASCII message, then polls the socket every 20 ms and collects
 * whatever arrives until the line has stayed silent longer than the given time. The caller must
 * connect first, and gets back all the reply bytes joined together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Dalrafen.Sockets.Client {
    public class iTcpClient : TcpClient {

        /// <summary>
        /// Returns true without reconnecting when the socket is already connected. Any exception
        /// from the connect attempt gives false instead of propagating.
        /// </summary>
        public bool Connect(IPAddress address, int port) {
            try {
                if (Client.Connected == false) {
                    base.Connect(address, port);
                }
                return true;
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// Follows the same rule as the address overload, with the base Connect resolving the host
        /// name.
        /// </summary>
        public bool Connect(String hostName, int port) {
            try {
                if (Client.Connected == false) {
                    base.Connect(hostName, port);
                }
                return true;
            }
            catch {
                return false;
            }
        }

        public Byte[] Send(String message, int unReceivedMilliseconds) {

            List<Byte> resultBytes = new List<byte>();

            NetworkStream networkStream = GetStream();

            Byte[] sendBytes = Encoding.ASCII.GetBytes(message);
            networkStream.Write(sendBytes, 0, sendBytes.Length);

            // Counts consecutive empty 20 ms polls, and any data resets it to zero. With
            // unReceivedMilliseconds = 100, the loop quits on the sixth empty poll, since 6 * 20 =
            // 120 > 100.
            int receiveMilliseconds = 0;
            while (true) {
                Thread.Sleep(20);
                // Keeps a Windows Forms message loop running while this call blocks the calling
                // thread.
                Application.DoEvents();
                int availableSize = this.Client.Available;
                if (availableSize == 0) {
                    receiveMilliseconds++;
                    if (receiveMilliseconds * 20 > unReceivedMilliseconds) break;
                } else {
                    receiveMilliseconds = 0;
                    Byte[] receivedBytes = new byte[availableSize];
                    networkStream.Read(receivedBytes, 0, availableSize);
                    resultBytes.AddRange(receivedBytes);
                }
            }
            return resultBytes.ToArray();
        }
    }
}
