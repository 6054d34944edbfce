/*
 * Specializes Controller for pump-driven instruments. It derives the lowest allowed setpoint from
 * the internal module, and from the external module when that is online, and picks the slew-rate
 * ceiling by Category and version.
 */
namespace BradaTia.Instrument.Controllers
{
    using System;
    using System.IO.Ports;

    #region ControllerPump (class) -----

    public class ControllerPump : Controller
    {
        public ControllerPump(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
        }


        #region Public Methods -----

		public override float SetpointLowerNoLimit
		{
			get
			{

                if (IgnoreModuleVacuumLimited)
                {
                    if (PressureType == BradaTia.Pressure.PressureType.Absolute)
                        return 0;
                    else
                        return (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa(-100, PressureUnit);
                }

				float modl = 0;
                
                // With the external module online, the higher of the two lower bounds is used, so
                // the limit fits the module with the narrower vacuum range.
                if (ExternalModule.IsOnline)
                    modl = (this.ExternalModule.Lower > this.InternalModule.Lower) ? this.ExternalModule.Lower : this.InternalModule.Lower;
                else
                    modl = this.InternalModule.Lower;

                // Scaling pushes negative bounds further below zero (-80 becomes -84) and pulls
                // positive ones toward zero (10 becomes 9.5). The result is then clamped to the
                // pump's vacuum ability and rounded.
                modl = (float)(modl > 0 ? modl * 0.95f : modl * 1.05f);

                modl = modl > InternalpumpVacuumability ? modl : InternalpumpVacuumability;

                modl = (float)Math.Round(modl, Decimals);

				return modl;
			}
		}

		public override float SlewRateLower
		{
			get
			{
				return 0.1F;
			}
		}

		public override float SlewRateUpper
		{
			get
			{
                // IPLL gets 300 on V03 versions and 50 otherwise, IPM gets 200, and every other
                // category gets 100.
                if (IsV03Version && Category == Categories.IPLL)
                {
                    return 300;
                }
                else if(Category == Categories.IPLL)
                {
                    return 50;
                }
                else if (Category == Categories.IPM)
                    return 200;
                else
                    return 100;
			}
		}
        #endregion
    }

    #endregion

}
