/*
 * Bit flags for the one-byte IEEE 488.2 standard event status enable mask, each matching a
 * StandardEventStatusRegister bit.
 */
using System;

namespace BradaTia.Protocols.SCPI
{
    [Flags]
    public enum StandardEventStatusEnableRegister
    {
        None = 0x00,
        OperationComplete = 0x01,
        RequestControl = 0x02,
        QueryError = 0x04,
        DeviceSpecificError = 0x08,
        ExecutionError = 0x10,
        CommandError = 0x20,
        UserRequest = 0x40,
        PowerOn = 0x80
    }
}
