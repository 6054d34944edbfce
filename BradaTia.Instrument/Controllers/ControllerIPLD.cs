/*
 * Specializes Controller for an instrument whose active pressure module is picked by the live
 * data's ControllingModuleIndex. While selection is automatic, Modules[0] is used for the setpoint
 * bounds instead. The setpoint limits widen the chosen module's range by 5% and keep the lower
 * limit no deeper than the internal pump's vacuum ability. ControllingModuleChanged refreshes or
 * resets each module when its online state flips.
 */
namespace BradaTia.Instrument.Controllers
{
    using System;
    using System.IO.Ports;

    #region ControllerIPLD (class) -----
    public class ControllerIPLD : Controller
    {
        public ControllerIPLD(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
        }

        #region Public Methods -----
		public override string LocalizableTextKeywordModule1
		{
			get
			{
				return "Dalrafen_Setup_Control_HighModule";
			}
		}

		public override string LocalizableTextKeywordModule2
		{
			get
			{
				return "Dalrafen_Setup_Control_LowModule";
			}
		}


		public override PressureModules.PressureModule ControllingModule
		{
			get
			{
                // There is no range check here, so the index from the live data must be a valid
                // position in Modules.
                return base.Modules[base.Livedata.ControllingModuleIndex];
			}
		}

        public override byte ControllingModuleSelectedIndex
        {
            get
            {
                return base.Livedata.ControllingModuleIndex;
            }
        }

		public override float SetpointLowerNoLimit
		{
			get
			{
                // When module vacuum limits are ignored, the floor is zero for absolute pressure,
                // or -100 kPa expressed in the current unit for other pressure types.
                if (IgnoreModuleVacuumLimited)
                {
                    if (PressureType == BradaTia.Pressure.PressureType.Absolute)
                        return 0;
                    else
                        return (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa(-100, PressureUnit);
                }

				float modl = 0;

				if (IsControllingModuleAutoSelected)
				{
					// The module's lower bound is widened by 5% of its magnitude; for a negative bound
					// such as -80 this gives -84, which lies further into vacuum.
					modl = base.Modules[0].Lower - Math.Abs(base.Modules[0].Lower) * 0.05f;
				}
				else
				{
					modl = base.Modules[base.Livedata.ControllingModuleIndex].Lower - Math.Abs(base.Modules[base.Livedata.ControllingModuleIndex].Lower) * 0.05f;
				}

                // Takes the larger of the two values, so the limit never goes below
                // InternalpumpVacuumability: a computed -84 against -90 stays -84, but against -70
                // it becomes -70.
                modl = modl > InternalpumpVacuumability ? modl : InternalpumpVacuumability;
				
				modl = (float)Math.Round(modl, Decimals);

				return modl;
			}
		}

		public override float SetpointUpperNoLimit
		{
			get
			{
				float modl = 0;

				if (IsControllingModuleAutoSelected)
				{
					// Multiplying by 1.05 moves the bound away from zero either way: an upper
					// bound of 200 gives 210, while -10 gives -10.5.
					modl = (base.Modules[0].Upper) * 1.05f;

				}
				else
				{

					modl = (base.Modules[base.Livedata.ControllingModuleIndex].Upper) * 1.05f;

				}
				
				modl = (float)Math.Round(modl, Decimals);

				return modl;
			}
		}

		#region ControllingModuleChanged ...........
		/// <summary>
		/// Compares the incoming live data with the stored Livedata, so it must run before the
		/// stored copy is replaced. A module that came online is updated and one that went offline
		/// is re-initialized. The result is true if either online flag or the controlling index
		/// differs.
		/// </summary>
		public override bool ControllingModuleChanged(LiveData live)
		{
			if (Livedata.IsInternalOnline != live.IsInternalOnline)
			{
				if (live.IsInternalOnline)
				{
					InternalModule.Update();
				}
				else
				{
					InternalModule.Initialize();
				}
			}

			if (Livedata.IsExternalOnline != live.IsExternalOnline)
			{
				if (live.IsExternalOnline)
				{
					ExternalModule.Update();
				}
				else
				{
					ExternalModule.Initialize();
				}
			}

			if (Livedata.IsInternalOnline != live.IsInternalOnline
				|| Livedata.IsExternalOnline != live.IsExternalOnline
				|| Livedata.ControllingModuleIndex != live.ControllingModuleIndex)
			{
				return true;
			}

			return false;
		}
		#endregion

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
                // The upper slew-rate bound is 300 on V03 versions and 10 otherwise, while the
                // lower bound stays fixed at 0.1.
                if (IsV03Version)
                {
                    return 300;
                }
                else
                {
                    return 10;
                }
			}
		}

        #endregion
    }

    #endregion

}
