/*
 * Bit flags for the one-byte status byte enable mask, aligned bit for bit with StatusByteRegister.
 */
using System;

namespace BradaTia.Protocols.SCPI
{
    [Flags]
    public enum StatusByteEnableRegister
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
