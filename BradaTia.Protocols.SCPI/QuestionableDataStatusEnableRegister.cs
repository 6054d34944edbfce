/*
 * Bit flags for the SCPI questionable data enable mask, matching QuestionableDataStatusRegister
 * bit for bit. For example, 515 is 0x0203, which sets Voltage, Current and UserDefined1.
 */
using System;

namespace BradaTia.Protocols.SCPI
{
    [Flags]
    public enum QuestionableDataStatusEnableRegister
    {
        None = 0x0000,
        Voltage = 0x0001,
        Current = 0x0002,
        Time = 0x0004,
        Power = 0x0008,
        Temperature = 0x0010,
        Frequency = 0x0020,
        Phase = 0x0040,
        Modulation = 0x0080,
        Calibration = 0x0100,
        UserDefined1 = 0x0200,
        UserDefined2 = 0x0400,
        UserDefined3 = 0x0800,
        UserDefined4 = 0x1000,
        InstrumentSummary = 0x2000,
        CommandWarning = 0x4000,
    }
}
