/*
 * Runs a TCP listener on its own thread and hands each accepted connection to an ITcpClientSocket
 * running on a thread of its own. The accepted sockets sit in a static list, with a static count
 * shared by all server instances and guarded by one lock. Each ITcpClientSocket removes itself
 * through RemoveTcpClient when its read loop ends. Data received by any client is relayed through
 * OnTcpServerReceived together with that client, so a handler can answer through the same socket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;

namespace Dalrafen.Sockets {
    public class IEthernetTcpServer {
        public delegate void OnTcpServerReceivedEventHandler(byte[] buffer, ISocket socket);
        public event OnTcpServerReceivedEventHandler OnTcpServerReceived;

        #region static properties and methods

        /// <summary>
        /// Code outside the class can set this, and the accept loop and RemoveTcpClient also change
        /// it, so a value set here changes how many more connections are admitted.
        /// </summary>
        public static int Connections {
            get {
                return _Connections;
            }
            set {
                _Connections = value;
            }
        }

        static List<ITcpClientSocket> Clients = new List<ITcpClientSocket>();

        static readonly object ClientsLock = new object();

        static int _Connections = 0;

        static int MaxConnections {
            get {
                return 32;
            }
        }

        /// <summary>
        /// Decrements the count on every call, even when the client was not in the list, so each
        /// accepted client should pass through here exactly once. ITcpClientSocket.Go does this in
        /// its finally block.
        /// </summary>
        public static void RemoveTcpClient(ITcpClientSocket client) {
            lock (ClientsLock) {
                if (Clients.Contains(client)) {
                    Clients.Remove(client);
                }
                _Connections--;
            }
        }
        /// <summary>
        /// Copies the list under the lock and sends outside it. A slow or failing client therefore
        /// neither holds up accepts and removals nor keeps the others from getting the message.
        /// </summary>
        public static void Broadcast(string message) {
            ITcpClientSocket[] snapshot;
            lock (ClientsLock) {
                snapshot = Clients.ToArray();
            }
            foreach (ITcpClientSocket client in snapshot) {
                try { client.Send(message); } catch { }
            }
        }

        #endregion


        public int Port {
            get {
                return _LocalPort;
            }
        }

        int _LocalPort = 8000;

        private TcpListener _Server = null;

        private Thread _OngoingThread = null;

        public IEthernetTcpServer(int port) {
            _LocalPort = port;
        }

        public void Start() {
            _OngoingThread = new Thread(new ThreadStart(Ongoing));
            _OngoingThread.Start();
        }

        /// <summary>
        /// Aborting the accept thread and then stopping the listener ends the blocking
        /// AcceptTcpClient. The finally block stops the listener even if Abort throws.
        /// </summary>
        public void Stop() {
            try {
                _OngoingThread.Abort();
            } catch { }
            finally {
                _Server.Stop();
            }
        }

        /// <summary>
        /// TCP监听循环
        /// </summary>
        public void Ongoing() {
            // A ThreadAbortException raised by Stop ends the loop silently, while other errors are
            // traced. The listener is stopped in either case.
            try {
                _Server = new TcpListener(IPAddress.Any, Port);

                _Server.Start();

                while (true) {
                    TcpClient client = _Server.AcceptTcpClient();
                    // Once 32 clients are live, a new connection gets an ASCII refusal text and is
                    // closed at once.
                    if (_Connections < MaxConnections) {
                        ITcpClientSocket iClientSocket = new ITcpClientSocket(client);
                        iClientSocket.OnTcpCommandReceived += new ITcpClientSocket.OnTcpCommandReceivedEventHandler(iClientSocket_OnTcpCommandReceived);
                        Thread thdSocketHandler = new Thread(new ThreadStart(iClientSocket.Go));
                        // The client is listed and counted before its thread starts, so
                        // RemoveTcpClient, called from that thread, runs only after the add.
                        lock (ClientsLock) {
                            Clients.Add(iClientSocket);
                            _Connections++;
                        }
                        thdSocketHandler.Start();
                    }
                    else {
                        try {
                            Byte[] buffer = Encoding.ASCII.GetBytes(String.Format("TCP Connection failed:Exceed the maximum connections({0}).", MaxConnections));
                            client.GetStream().Write(buffer, 0, buffer.Length);
                        } catch { }
                        finally {
                            client.Close();
                        }
                    }
                }
            } catch (ThreadAbortException) {
            } catch (Exception ex) {
                System.Diagnostics.Trace.WriteLine(ex);
            }
            finally {
                _Server.Stop();
            }
        }

        void iClientSocket_OnTcpCommandReceived(byte[] buffer, ISocket socket) {
            if (OnTcpServerReceived != null) {
                OnTcpServerReceived(buffer, socket);
            }
        }
    }
}
