using BradaTia.Instrument.Controllers;

namespace Dalrafen.UI.Setup
{
    /// <summary>
    /// Zeroing of the controlling module against a reference, as the HART and Profibus apps load
    /// it from Dalrafen.exe by name.
    /// </summary>
    public class Zeroing : PMZeroAbs
    {
        public Zeroing() : base(Controller.Entity.ControllingModule)
        {
        }
    }
}
