/*
 * Contract for a loadable instruction: three identity getters, a lifecycle pair, and a handler for
 * raw socket messages.
 */
using Dalrafen.Sockets;

namespace Dalrafen.Instructions.Base
{
    public interface IInstruction
    {
        string GetInstructionName();

        string GetDisplayName();

        string GetDllPath();

        void Initialize();

        void Uninitialize();

        void HandleMessage(byte[] buffer, ISocket client);
    }
}
