/*
 * Sends an ASCII datagram to a host and gathers the replies by polling every 20 ms. It stops once
 * no data has arrived for longer than timeOut, and returns every datagram it received joined into
 * one array.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using BradaTia.OS;
using System.Windows.Forms;

namespace Dalrafen.Sockets.Client {
    public class iUdpClient : UdpClient {
        public byte[] Send(string message, string hostname, int port,int timeOut) {

            // Receive overwrites this with each sender's address, so replies from any sender are
            // collected.
            IPEndPoint endpoint = new IPEndPoint(IPAddress.Any, 0);

            List<Byte> resultBytes = new List<byte>();

            //接收Client的缓冲区内以前未读的数据，通常为前次超时接收的残留数据
            if (Client.Available>0) {
                Byte[] bytes = new byte[Client.Available];
                this.Receive(ref endpoint);
            }

            Byte[] sndBytes = Encoding.ASCII.GetBytes(message);
            base.Send(sndBytes, sndBytes.Length, hostname, port);

            // This is the same idle counter as in the TCP client. It resets on each datagram, so
            // replies that keep arriving within timeOut extend the wait.
            int receiveMilliseconds = 0;
            while (true) {
                OSThread.Sleep(20);
                Application.DoEvents();
                int availableSize = this.Client.Available;
                if (availableSize == 0) {
                    receiveMilliseconds++;
                    if (receiveMilliseconds * 20 > timeOut) break;
                }
                else {
                    receiveMilliseconds = 0;
                    Byte[] receivedBytes = this.Receive(ref endpoint);
                    resultBytes.AddRange(receivedBytes);
                }
            }
            return resultBytes.ToArray();
        }
    }
}
