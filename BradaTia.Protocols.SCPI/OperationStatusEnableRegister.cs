/*
 * Bit flags for the SCPI operation status enable mask. Each member matches the same-named bit of
 * OperationStatusRegister, so ANDing the two values, after a cast, picks out the reported bits.
 */
using System;

namespace BradaTia.Protocols.SCPI
{
    /// <summary>
    /// Only bits 0 to 14 are defined.
    /// </summary>
    [Flags]
    public enum OperationStatusEnableRegister
    {
        None = 0x0000,
        Calibrating = 0x0001,
        Setting = 0x0002,
        Ranging = 0x0004,
        Sweeping = 0x0008,
        Measuring = 0x0010,
        WaitingForTrigger = 0x0020,
        WaitingForARM = 0x0040,
        Correcting = 0x0080,
        UserDefined1 = 0x0100,
        UserDefined2 = 0x0200,
        UserDefined3 = 0x0400,
        UserDefined4 = 0x0800,
        UserDefined5 = 0x1000,
        InstrumentSummary = 0x2000,
        ProgramRunning = 0x4000
    }
}
