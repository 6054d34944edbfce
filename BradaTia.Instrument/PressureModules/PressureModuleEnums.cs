/*
 * Declares the external module types, the module models, the calibration-date support levels and a
 * parameterless delegate returning bool. Every enum member has an explicit value.
 */
namespace BradaTia.Instrument.PressureModules
{
    public enum ExternalModuleType
    {
        CDP = 0x00,
        DPG = 0x01,
    }

    public enum Models
    {
        CDP = 0x00,
        DPS = 0x01,
        PMK = 0x02,
        DPG = 0x03,
        DPS_EX = 0x04,
    }

    public enum PressureModuleCalDateSupportType
    {
        None = 0x00,
        OnlyOne = 0x01,
        Both = 0x02,
    }

    public delegate bool ZeroFuction();
}
