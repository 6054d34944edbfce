/*
 * Bits of the one-byte IEEE 488.2 standard event status register.
 */
using System;

namespace BradaTia.Protocols.SCPI
{
    [Flags]
    public enum StandardEventStatusRegister
    {
        None = 0x00,
        OperationComplete = 0x01,
        RequestControl = 0x02,
        QueryError = 0x04,
        DeviceSpecificError = 0x08,
        ExecutionError = 0x10,
        CommandError = 0x20,
        UserRequest = 0x40,
        /// <summary>
        /// PowerLost below shares the value 0x80, so ToString may return either name for this bit.
        /// </summary>
        PowerOn = 0x80,
        // The names PACE uses.
        PowerLost = PowerOn,
        Operation_complete = OperationComplete
    }
}
