/*
 * Exposes one shared ISocket instance that forwards sends to WLAN.Entity under a lock. Empty
 * strings are skipped, while byte arrays are passed on as given.
 */
using System;
using BradaTia.Net.WIFI;

namespace Dalrafen.Sockets {
    public class IWLANSocket : ISocket {

        private IWLANSocket() {

        }

        public static ISocket Socket {
            get {
                return socket;
            }
        }

        #region ISocket 成员
        private object locker = new object();

        public void Send(string message) {
            lock (locker) {
                if (String.IsNullOrEmpty(message)) return;
                WLAN.Entity.Send(message);
            }
        }

        public void Send(byte[] bytes) {
            lock (locker) {
                WLAN.Entity.Send(bytes);
            }
        }
        #endregion

        /// <summary>
        /// The static initializer creates this before Socket is first read, and the private
        /// constructor keeps it the only instance.
        /// </summary>
        static ISocket socket = new IWLANSocket();


    }

}
