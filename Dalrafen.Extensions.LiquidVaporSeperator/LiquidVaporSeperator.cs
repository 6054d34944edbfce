/*
 * Drives the liquid-vapor separator's digital output from the shared pressure controller's
 * readings. The single instance subscribes to the controller's pressure and control-parameter
 * events in its private constructor. While the feature is enabled, each pressure change energizes
 * the output during venting near the auto-vent pressure and de-energizes it otherwise. Load reads
 * the enable setting from the DO profile.
 */
using System;
using BradaTia.Instrument.Controllers;
using BradaTia.Profile;
using BradaTia.Windows.Forms;

namespace Dalrafen.Extensions.LiquidVaporSeperator
{
    public class LiquidVaporSeperator
    {
        iProfile doProfile = new iProfile(string.Format(@"{0}\Profile\DO.config", ApplicationEx.StartupPath));

        Controller pressureController = Controller.Entity;

        bool _ActivateLiquidVaporSeperatorWhenVented = true;
        public bool ActivateLiquidVaporSeperatorWhenVented
        {
            get
            {
                return this._ActivateLiquidVaporSeperatorWhenVented;
            }
            set
            {
                this._ActivateLiquidVaporSeperatorWhenVented = value;
            }
        }

        /// <summary>
        /// Stays at 100 until a control-parameters event supplies the controller's value.
        /// </summary>
        float autoVentPressure_kpa = 100;
        public float AutoVentPressurekPa
        {
            get
            {
                return autoVentPressure_kpa;
            }
            private set
            {
                autoVentPressure_kpa = value;
            }
        }

        /// <summary>
        /// Holds the last commanded output state, so repeated events send nothing new; it starts
        /// false, so an early deactivate sends no command.
        /// </summary>
        bool liquidVaporSeperatorActived = false;
        private static LiquidVaporSeperator entity=new LiquidVaporSeperator ();
        public static LiquidVaporSeperator Entity
        {
            get
            {
                return entity;
            }
        }

        private LiquidVaporSeperator()
        {
            this.pressureController.OnPressureValueChanged += new OnPressureValueChangedEventHandler(pressureController_OnPressureValueChanged);
            this.pressureController.OnControlParametersChanged += new OnControlParametersChangedEventHandler(pressureController_OnControlParametersChanged);
        }

        void pressureController_OnPressureValueChanged(Controller sender, float value)
        {
            // When disabled, events change nothing, so an already energized output stays
            // energized.
            if (ActivateLiquidVaporSeperatorWhenVented)
            {
                float v =sender.Livedata.Pressure;
                // The threshold is 110% of the auto-vent pressure; with 100, a venting reading of
                // 105 activates and 111 deactivates.
                if (sender.Status == ControlStatus.Venting && v <= AutoVentPressurekPa * 1.1)
                {
                    if (this.pressureController.ExternalModule.IsOnline)
                    {
                        // If the online external module differs by 200 or more, neither branch
                        // runs and the output keeps its previous state.
                        if(Math.Abs(v - this.pressureController.ExternalModule .Pressure) <200)
                        {
                            this.ActivateLiquidVaporSeperator();
                        }
                    }
                    else
                    {
                        this.ActivateLiquidVaporSeperator();
                    }
                }
                else
                {
                    this.DeactivateLiquidVaporSeperator();
                }
            }
        }

        void pressureController_OnControlParametersChanged(Controller sender, ControlParameters parameters)
        {
            this.AutoVentPressurekPa = parameters.AutoVentPressurekPa;
        }

        private void ActivateLiquidVaporSeperator()
        {
            if (!this.liquidVaporSeperatorActived)
            {
                this.pressureController.doEnergized((byte)DoChannel.LiquidVaporSeperator);
                this.liquidVaporSeperatorActived = true;
            }
        }

        private void DeactivateLiquidVaporSeperator()
        {
            if (this.liquidVaporSeperatorActived)
            {
                this.pressureController.doDeenergized((byte)DoChannel.LiquidVaporSeperator);
                this.liquidVaporSeperatorActived = false;
            }
        }

        public void Load()
        {
            // A missing key defaults to "ON"; after trimming and uppercasing, only "ON" or "1"
            // enables, so "true" disables.
            string t = this.doProfile.GetValue("DO3", "ActivateLiquidVaporSeperatorWhenVented", "ON").Trim().ToUpper();
            this.ActivateLiquidVaporSeperatorWhenVented = (t == "ON" || t == "1");
        }

    }
}
