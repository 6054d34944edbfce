/*
 * Each override shown here hands its call straight to iComm.Entity: initialization, shutdown, and
 * writing incoming raw bytes together with the sending socket into its command buffer all happen
 * there.
 */
using Dalrafen.Instructions.Base;
using Dalrafen.Sockets;

namespace Dalrafen.Instructions.PACE
{
    public class PaceInstruction : BaseInstruction
    {
        public override void Initialize() {
            
            iComm.Entity.Initialize();
        }

        public override void Uninitialize() {
            iComm.Entity.Uninitialize();
        }

        public override void HandleMessage(byte[] buffer, ISocket client) {
            iComm.Entity.WriteToCommandBuffer(buffer, client);
        }


        public PaceInstruction(string name, string displayName, string dllPath) : base(name, displayName, dllPath) {
        }
    }
}
