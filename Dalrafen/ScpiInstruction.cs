using System.Text;
using BradaTia.Protocols.SCPI;
using Dalrafen.Instructions.Base;
using Dalrafen.Sockets;

namespace Dalrafen
{
    /// <summary>
    /// The always-listed instruction "SCPI", the default when Profile\host.config chooses none or
    /// one that cannot be loaded: each message runs through the SCPI engine on the socket's thread,
    /// and the replies of its commands go back to the sender joined with ";", as PACE sends them.
    /// </summary>
    public class ScpiInstruction : BaseInstruction
    {
        private string output = string.Empty;

        public ScpiInstruction() : base("SCPI", "SCPI", string.Empty)
        {
        }

        public override void Initialize()
        {
            ScpiListener.Entity.OnOutBufferWrited += Collect;
        }

        public override void Uninitialize()
        {
            ScpiListener.Entity.OnOutBufferWrited -= Collect;
        }

        public override void HandleMessage(byte[] buffer, ISocket client)
        {
            lock (this)
            {
                output = string.Empty;
                ScpiListener.Entity.ProcessCommand(Encoding.ASCII.GetString(buffer));
                client.Send(output);
            }
        }

        private void Collect()
        {
            string text = ScpiListener.Entity.ReadStringFromOutBuffer();
            output = output == string.Empty ? text : output + ";" + text;
        }
    }
}
