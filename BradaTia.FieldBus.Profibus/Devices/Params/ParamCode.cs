/*
 * Codes shared by parameters. ParamTypeCode names the data type each parameter class reports, such
 * as Enumerator for EnumeratorParam. StoreClass and ParamStatus classify storage and value status.
 */
using System;

namespace BradaTia.FieldBus.Profibus.Devices.Params
{
    public enum ParamTypeCode : byte
    {
        Empty,
        Boolean = 3,
        UInt8 = 6,
        UInt16 = 8,
        UInt32 = 10,
        Int8 = 5,
        Int16 = 7,
        Int32 = 9,
        Float = 13,
        String = 18,
        OctetString = 100,
        Enumerator = 101,
        Struct = 102
    }

    public enum StoreClass
    {
        N,
        S,
        D,
        Cst,
    }

    public enum ParamStatus
    {
        Uncertain,
        Initial,
        Good,
        Bad
    }
}
