/*
 * Switches the serial client, TCP and UDP sockets into DPI520 handling while this instruction is
 * loaded, and passes each received buffer with its client to the DPI command factory. Initialize
 * sets the three flags, starts the DPI handler and reads CheckSumMode from the DPI520 section of
 * the instructions config, defaulting to Auto. Uninitialize clears the same flags and stops the
 * handler.
 */
using System;
using Dalrafen.Instructions.Base;
using Dalrafen.Sockets;
using BradaTia.Net.WIFI;

namespace Dalrafen.Instructions.DPI520
{
    class DPIInstruction : BaseInstruction
    {
        public override void Initialize()
        {
            iSerialClient.Entity.IsDpi520 = true;
            ITcpClientSocket.IsDpi520 = true;
            IEthernetUdpSocket.IsDpi520 = true;
            DpiCommandManager.Entity.InitialDpiHandler();
            BradaTia.Profile.iProfile instructionConfig = new BradaTia.Profile.iProfile(InstructionManager.INSTRUCTIONS_CONFIG_PATH);
            string checkSumMode = instructionConfig.GetValue("DPI520", "CheckSumMode", "Auto");
            // The parse ignores case, but a value that is not None, Auto or Always throws, leaving
            // the flags and handler already set.
            DpiCommandFactory.CheckSumSelection = (CheckSumMode)Enum.Parse(typeof(CheckSumMode), checkSumMode, true);
        }
        public override void Uninitialize()
        {
            iSerialClient.Entity.IsDpi520 = false;
            ITcpClientSocket.IsDpi520 = false;
            IEthernetUdpSocket.IsDpi520 = false;
            DpiCommandManager.Entity.UnInitialDpiHandler();
        }
        public override void HandleMessage(byte[] buffer, ISocket client)
        {
            DpiCommandFactory.Dpi_OnCommandAdd(buffer, client);
        }
        public DPIInstruction(string name, string displayName, string dllPath)
            : base(name, displayName, dllPath)
        {

        }
    }

}
