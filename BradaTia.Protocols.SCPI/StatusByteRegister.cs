/*
 * Bits of the IEEE 488.2 status byte. The 0x04, 0x08, 0x20 and 0x80 bits summarize the error queue
 * and the questionable, standard event and operation registers.
 */
using System;

namespace BradaTia.Protocols.SCPI
{
    [Flags]
    public enum StatusByteRegister
    {
        None = 0x00,
        UserDefined1 = 0x01,
        UserDefined2 = 0x02,
        ErrorQueue = 0x04,
        QuestionableData = 0x08,
        MessageAvailable = 0x10,
        StandardEvent = 0x20,
        RequestService = 0x40,
        OperationStatus = 0x80
    }
}
