namespace BradaTia.Instrument.Controllers
{
    /// <summary>
    /// The command codes of the pressure controller (CPPI frames). The firmware version (6) is
    /// the code the probe sends; the rest are fixed here. A reply carries the same code, with the
    /// top bit set when the controller refuses the command.
    /// </summary>
    public enum IControllerInitializes : ushort
    {
        GetFirmwareVersion = 0x0006,
        GetHardwareVersion = 0x0007,
        GetSerialNumber = 0x0010,
        SetSerialNumber = 0x0011,
        GetMfrDate = 0x0012,
        SetMfrDate = 0x0013,
        GetLiveData = 0x0020,
        GetTargetPressure = 0x0021,
        SetTargetPressure = 0x0022,
        GetMode = 0x0023,
        SetMode = 0x0024,
        SetStatus = 0x0025,
        SetVent = 0x0026,
        SetJog = 0x0027,
        ControllerZero = 0x0028,
        GetAbsoluteZerioDelt = 0x0029,
        SetResetAutoZeroShift = 0x002A,
        SetClearException = 0x002B,
        GetControllingModule = 0x0030,
        SetControllingModule = 0x0031,
        SetControlParameters = 0x0032,
        SetVerifyMode = 0x0033,
        SetMultiRangeInfo = 0x0034,
        SetExternalModuleType = 0x0035,
        SetDiffPressHiLoConnectStatus = 0x0036,
        GetBaroSensorValue = 0x0037,
        GetDoStatus = 0x0040,
        SetDoEnergized = 0x0041,
        GetSwitchTestVersion = 0x0050,
        SetSwitchTestMode = 0x0051,
        SetSwichTestParameters = 0x0052,
        SetSwitchChannelType = 0x0053,
        Get4ChSwitchValue = 0x0054,
        GetTuneRequest = 0x0060,
        SetStartTune = 0x0061,
        SetRestoreATune = 0x0062,
        CalSetControlValvePWM = 0x0063,
        GetPumpAmphere = 0x0070,
        GetPumpTestingStatus = 0x0071,
        SetPumpTestingStatus = 0x0072,
        GetDBSCalData = 0x0080,
        SetDBSCalData = 0x0081,
        UpdateDBSCalData = 0x0082,
        ReadFRAMSection = 0x0090,
        WriteFRAMSection = 0x0091,
        FirwareModuleCommand = 0x00A0,
        SetSubdeviceIntoDirectTransMode = 0x00A1,
        QuitDirectTransmissionMode = 0x00A2,
    }
}

namespace BradaTia.Instrument.Controllers
{
    /// <summary>
    /// The addresses of the pressure modules behind the controller, used in module text commands.
    /// </summary>
    public enum IModules : byte
    {
        MaintenanceModuleAddress = 1,
        ExternalModuleAddress = 2,
        SupplyModuleAddress = 3,
        VacuumSupplyModuleAddress = 4,
        BaroModuleAddress = 5,
    }

    /// <summary>
    /// The command code that reads one module's range from the controller.
    /// </summary>
    public enum IPressureModule : ushort
    {
        ModMaintenancePressure = 0x0101,
        ModExternalPressure = 0x0102,
        ModSupplyPressure = 0x0103,
        ModVacuumSupplyPressure = 0x0104,
        ModBaroPressure = 0x0105,
    }
}
