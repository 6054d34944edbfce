namespace Dalrafen.UI.Setup
{
    /// <summary>
    /// The controller's control setup (setpoint limits, resolution), as the HART and Profibus apps
    /// load it from Dalrafen.exe by name.
    /// </summary>
    public class ControlSetup : BradaTia.Instrument.Controllers.ControlModeSetup
    {
    }
}
