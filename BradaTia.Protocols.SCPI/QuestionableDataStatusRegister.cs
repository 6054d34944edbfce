using System;

namespace BradaTia.Protocols.SCPI
{
    /// <summary>
    /// Fifteen bits from 0x0001 to 0x4000, so all flags make 0x7FFF. Bit 0x8000 is never used, so
    /// the value stays positive in a signed 16-bit number.
    /// </summary>
    [Flags]
    public enum QuestionableDataStatusRegister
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
        // PACE's names for the bits its enable mask 515 (0x0203) lets through: the measured value's
        // (primary and auxiliary) and the pressure's overflow.
        Primary_overrange = Voltage,
        Auxiliary_overrange = Current,
        Pressure_overrange = UserDefined1,
    }
}
