/*
 * Exposes one shared ISocket instance that forwards strings and byte arrays to
 * iSerialClient.Entity. It skips null or empty input and sends one message at a time through a
 * lock.
 */
using System;
using BradaTia.Net.WIFI;

namespace Dalrafen.Sockets {
    public class ISerialSocket : ISocket {

        /// <summary>
        /// With a private constructor, this static instance, reached through Socket, is the only
        /// one that exists.
        /// </summary>
        static ISocket socket = new ISerialSocket();

        private ISerialSocket() {
            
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
                iSerialClient.Entity.Send(message);
            }
        }

        public void Send(byte[] bytes) {
            lock (locker) {
                if (bytes == null || bytes.Length == 0) return;
                iSerialClient.Entity.Send(bytes);
            }
        }
        #endregion
    }
}
