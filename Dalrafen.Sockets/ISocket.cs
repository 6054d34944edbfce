/*
 * Common send contract for replies, either as text or as raw bytes.
 */
using System;

namespace Dalrafen.Sockets
{
	public interface ISocket
	{
        void Send(String message);
        void Send(Byte[] bytes);
    }
}
