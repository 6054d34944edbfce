/*
 * Drives a liquid-vapor separator on digital output 2 of the shared pressure controller during
 * venting. One static instance exists, and its private constructor subscribes to the controller's
 * status, pressure and control-parameter events, so Controller.Entity must already exist when this
 * type is first used. The public IsCanActivedSeperator, NeedToVent, valueForActived and
 * negative-pressure members arm it. Each pressure update then decides whether to energize the
 * output, whether to ask the controller to vent, and when to de-energize it. Load reads the enable
 * flag, the open time and the auto-vent pressure from the profile files.
 */
using System;
using BradaTia.Instrument.Controllers;
using BradaTia.Profile;

namespace BradaTia.Instrument.Controllers
{
    public class LiquidVaporSeperator
    {
        /// <summary>
        /// DO.config sits in the startup folder's Profile subfolder. The enable flag and the open
        /// time are read from, and written to, its DO3 section.
        /// </summary>
        iProfile doProfile = new iProfile(string.Format("{0}\\Profile\\DO.config", BradaTia.Windows.Forms.ApplicationEx.StartupPath));
        Controller pressureController = Controller.Entity;

        #region ParametersDFP
        private bool _EnableLiquidVaporSeperatorWhenVented = false;
        public bool EnableLiquidVaporSeperatorWhenVented
        {
            get { return _EnableLiquidVaporSeperatorWhenVented; }
            // Every assignment, including the one in Load, writes the normalized 1 or 0 back to
            // DO.config and saves it at once.
            set
            {
                _EnableLiquidVaporSeperatorWhenVented = value;
                doProfile.SetValue("DO3", "ActivateLiquidVaporSeperatorWhenVented", value ? "1" : "0");
                doProfile.Save();
            }
        }
        public float AutoVentPressurekPa
        {
            get { return autoVentPressure_kpa; }
            private set { autoVentPressure_kpa = value; }
        }

        /// <summary>
        /// Replaced by Load and by each control-parameters change. The activation window is
        /// pressure above 0 and up to 1.2 times this value, so 100 gives the range (0, 120].
        /// </summary>
        private float autoVentPressure_kpa = 100;
        /// <summary>
        /// Seconds the separator may stay energized before the pressure handler turns it off; Load
        /// falls back to 30 if the value is not an integer.
        /// </summary>
        private int seperatorOpenTime = 30;

        public int SeperatorOpenTime
        {
            get { return seperatorOpenTime; }
            set { seperatorOpenTime= value; }
        }

        #endregion
        /// <summary>
        /// Start of the 5-second wait used when NegPressureVentToActiceSeperator is set. If it
        /// stays at MinValue, the wait has already elapsed, so activation happens on the next armed
        /// pressure update.
        /// </summary>
        public DateTime NegPressureVentTime = DateTime.MinValue;
        bool negPressureVentToActiveSeperator = false;
        #region VariablesDFP

        /// <summary>
        /// 上次液气分离器打开的的时间;
        /// </summary>
        DateTime LastActicateSeperatorTime = DateTime.MinValue;
        /// <summary>
        /// Pressure reference for the early vent. Once the reading falls more than 10% below it,
        /// for example from 500 to under 450, the handler vents without waiting 3 seconds.
        /// </summary>
        public float valueForActived = 0;
        /// <summary>
        /// 是否需要排气
        /// </summary>
        bool needToVent = false;
        /// <summary>
        /// 是否具备液气分离器激活条件
        /// </summary>
        bool isCanActivedSeperator = false;
        /// <summary>
        /// 液气分离器是否处于活动状态
        /// </summary>
        bool liquidVaporSeperatorActived = false;

        #endregion

        public static LiquidVaporSeperator Entity
        {
            get { return entity; }
        }

        static LiquidVaporSeperator entity = new LiquidVaporSeperator();

        public bool NegPressureVentToActiceSeperator
        {
            get
            {
                return negPressureVentToActiveSeperator;
            }
            set
            {
                negPressureVentToActiveSeperator = value;
            }
        }

        public bool NeedToVent
        {
           set{needToVent = value;}
           get { return needToVent; }
        }

        public bool IsCanActivedSeperator
        {
            get{return isCanActivedSeperator;}
            set { isCanActivedSeperator = value; }
        }
        #region Methods

        /// <summary>
        /// 激活液气分离器;
        /// </summary>
        public void ActivateLiquidVaporSeperator()
        {
            // The guard means only the first call energizes output 2 and records the time.
            // Clearing isCanActivedSeperator means the separator must be re-armed for the next
            // cycle.
            if (!liquidVaporSeperatorActived)
            {
                BradaTia.LogHelper.WriteDebug(GetType(), string.Format("doEnergized "));
                pressureController.doEnergized(2);
                LastActicateSeperatorTime = System.DateTime.Now;
                isCanActivedSeperator = false;
                liquidVaporSeperatorActived = true;
            }
        }
        /// <summary>
        /// 关闭液气分离器;
        /// </summary>
        public void DeactivateLiquidVaporSeperator()
        {
            if (liquidVaporSeperatorActived)
            {
                pressureController.doDeenergized(2);
                liquidVaporSeperatorActived = false;
            }
        }
        /// <summary>
        /// 加载Profile中保存的参数;
        /// </summary>
        public void Load()
        {
            ControlParameters controlParameters = new ControlParameters();
            controlParameters.Load();
            // The value is trimmed and upper-cased, so "on", "ON" or "1" enable it and anything
            // else disables it. The default "ON" enables it.
            string enableLiquidVaporSeperatorWhenVentedStr = doProfile.GetValue( "DO3", "ActivateLiquidVaporSeperatorWhenVented", "ON").Trim().ToUpper();
            EnableLiquidVaporSeperatorWhenVented = enableLiquidVaporSeperatorWhenVentedStr == "ON" || enableLiquidVaporSeperatorWhenVentedStr == "1";

            
            string seperatorOpenTimeStr = doProfile.GetValue("DO3", "SeperatorOpenTime", "30").Trim();
            seperatorOpenTime = TryParse(seperatorOpenTimeStr, 30);

            autoVentPressure_kpa = controlParameters.AutoVentPressurekPa;
        }
        #endregion
        #region StaticsDFP


        #endregion
        #region EventHandles

        private LiquidVaporSeperator()
        {
            pressureController.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(pressureController_OnControllingStatusChanged);
            pressureController.OnPressureValueChanged += new OnPressureValueChangedEventHandler(pressureController_OnPressureValueChanged);
            pressureController.OnControlParametersChanged += new OnControlParametersChangedEventHandler(pressureController_OnControlParametersChanged);
        }

        void pressureController_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            // In manual DO3 mode, status changes are ignored. Otherwise, any status other than
            // Vent disarms the separator, drops a pending vent request and turns the output off.
            if (sender.Do3UseMode == DO3UseModes.Manual)
                return;
            if (sender.Status != ControlStatus.Vent)
            {
                NeedToVent = false;
                DeactivateLiquidVaporSeperator();
                isCanActivedSeperator = false;
            }
        }

        void pressureController_OnPressureValueChanged(Controller sender, float value)
        {
            if (EnableLiquidVaporSeperatorWhenVented && sender.Do3UseMode == DO3UseModes.Auto)
            {
                float pressure = sender.Livedata.Pressure;
                if (isCanActivedSeperator && !liquidVaporSeperatorActived)
                {
                    if (negPressureVentToActiveSeperator)
                    {
                        // In the negative-pressure case, activation waits until 5 seconds have
                        // passed since NegPressureVentTime, then clears the flag and skips the
                        // pressure window check.
                        if ((DateTime.Now - NegPressureVentTime).TotalSeconds >= 5)
                        {
                            negPressureVentToActiveSeperator = false;
                            ActivateLiquidVaporSeperator();
                        }
                    }
                    else if (pressure>0 && pressure <= AutoVentPressurekPa*1.2)
                    {
                        if (pressureController.ExternalModule.IsOnline)
                        {
                            // With the external module online, the two readings must agree within
                            // 200: for example, 110 and 50 differ by 60, so it activates. With the
                            // module offline, the internal reading alone decides.
                            if (Math.Abs(pressure - pressureController.ExternalModule.Pressure) < 200)
                            {
                                ActivateLiquidVaporSeperator();
                            }
                        }
                        else
                        {
                            ActivateLiquidVaporSeperator();
                        }
                    }
                }
                else if (liquidVaporSeperatorActived)
                {
                    if (needToVent)
                    {
                        TimeSpan span = DateTime.Now - LastActicateSeperatorTime;
                        // The early vent fires when pressure has fallen more than 10% below
                        // valueForActived or 3 seconds have passed since activation. needToVent is
                        // cleared first, so VentMethod runs once per request.
                        if (valueForActived - pressure > 0.1 * valueForActived || span.TotalSeconds >= 3)
                        {
                            needToVent = false;
                            Controller.Entity.VentMethod();
                        }
                    }
                    // Once venting has stabilized, the separator closes, and a vent request still
                    // pending is sent after it.
                    if (sender.Status == ControlStatus.Vent && sender.IsStabled)
                    {
                        DeactivateLiquidVaporSeperator();
                        if (needToVent)
                        {
                            needToVent = false;
                            Controller.Entity.VentMethod();
                        }
                    }
                    else
                    {
                        if (liquidVaporSeperatorActived)
                        {
                            TimeSpan span = DateTime.Now - LastActicateSeperatorTime;
                            // Otherwise the separator stays open for up to seperatorOpenTime
                            // seconds, such as 30. Any pending vent is then sent before the output
                            // is turned off.
                            if (span.TotalSeconds >= seperatorOpenTime)
                            {
                                if (needToVent)
                                {
                                    needToVent = false;
                                    Controller.Entity.VentMethod();
                                }
                                DeactivateLiquidVaporSeperator();
                            }
                        }
                    }
                }
            }
        }

        void pressureController_OnControlParametersChanged(Controller sender, ControlParameters parameters)
        {
            AutoVentPressurekPa = parameters.AutoVentPressurekPa;
        }

        /// <summary>
        /// Any parse failure, whether from empty, overflowing or non-numeric text, returns
        /// defaultValue instead of throwing.
        /// </summary>
        private int TryParse(string s, int defaultValue)
        {
            try
            {
                int i = int.Parse(s);
                return i;
            }
            catch
            {
                return defaultValue;
            }
        }
        #endregion
    }
}
