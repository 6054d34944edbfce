/*
 * Holds a command string together with the socket it belongs to; both are stored as given by the
 * constructor and can be replaced later.
 */
using Dalrafen.Sockets;

namespace Dalrafen.Instructions.PACE
{
    public class CommandBuffer
    {
        private string command;
        private ISocket socket;

        public CommandBuffer(string cmd,ISocket socket)
        {
            this.command = cmd;
            this.socket = socket;
        }

        public string Command {
            get { return command; }
            set { command = value; }
        }

        public ISocket Socket {
            get { return socket; }
            set { socket = value; }
        }
    }
}
