/*
 * Abstract base for instruction plug-ins that stores the name, display name and DLL path given at
 * construction and returns them through the IInstruction getters, leaving lifecycle and message
 * handling to derived classes.
 */
using System;

using Dalrafen.Sockets;
using BradaTia.Windows;
using BradaTia.Windows.Forms;

namespace Dalrafen.Instructions.Base
{
    public abstract class BaseInstruction : IInstruction
    {
        private string _Name = string.Empty;
        private string _DisplayName = string.Empty;
        private string _DllPath = string.Empty;

        /// <summary>
        /// InstructionManager looks up this three-string signature by reflection and passes the
        /// config section name, its Name value and the full DLL path, in that order.
        /// </summary>
        public BaseInstruction(string name, string displayName, string dllPath)
        {
            _Name = name;
            _DisplayName = displayName;
            _DllPath = dllPath;
        }

        public string GetInstructionName()
        {
            return _Name;
        }

        public string GetDisplayName()
        {
            return _DisplayName;
        }

        public string GetDllPath()
        {
            return _DllPath;
        }

        /// <summary>
        /// Initialize, Uninitialize and HandleMessage throw here, so a derived instruction must
        /// override every one it is called with.
        /// </summary>
        public virtual void Initialize()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void Uninitialize()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void HandleMessage(byte[] buffer, ISocket client)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
