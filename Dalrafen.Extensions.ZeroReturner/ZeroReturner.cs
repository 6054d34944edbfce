/*
 * Drives digital output 2 of the shared pressure controller from its pressure readings. When the
 * controller is in the 已受控 state and five consecutive updates show pressure at or below
 * ZeroPressurekPa, with the zero-return rate inside RateOfLimit, the output is energized. It is
 * released after ActiveSeconds or when control is lost. The single instance subscribes to the
 * controller's pressure and status events in its constructor, and Load reads its settings from
 * DO.config. If the controlling module is a quartz sensor or is absent, energizing waits a further
 * 20 seconds.
 */
using System;
using BradaTia.Instrument.Controllers;
using BradaTia.Instrument;
using System.Xml.Serialization;
using BradaTia.Profile;

namespace Dalrafen.Extensions.ZeroReturner
{
    /// <summary>
    /// 当前版本仅负责保护石英计的快开保护
    /// </summary>
    public class ZeroReturner
    {   
        #region Property
        /// <summary>
        /// The profile is opened when the field is initialized, and both Load and the Enabled
        /// setter use it.
        /// </summary>
        BradaTia.Profile.iProfile doProfile = new BradaTia.Profile.iProfile(string.Format(@"{0}\Profile\DO.config",BradaTia.Windows.Forms.ApplicationEx.StartupPath));
        public bool Enabled
        {
            get { return _enabled; }
            // Each assignment writes "1" or "0" to ZeroReturnerEnabled in section DO3 and saves
            // the file at once, so calling Load also rewrites the file.
            set 
            { 
                _enabled = value;
                doProfile.SetValue("DO3", "ZeroReturnerEnabled", value ? "1" : "0");
                doProfile.Save(); 
            }
        }

        public float ZeroPressurekPa
        {
            get { return _zeroPresusre_kPa; }
            set { _zeroPresusre_kPa = value; }
        }

        public float RateOfLimit
        {
            get { return rateOfLimit; }
            set { rateOfLimit = value; }
        }

        public float ActiveSeconds
        {
            get { return _activeSeconds; }
            set { _activeSeconds = value; }
        }

        bool IsActivated
        {
            get { return _isActivated; }
            set { _isActivated = value; }
        }

        /// <summary>
        /// This fires at most once each time the controller enters the controlled state.
        /// IsCanActive is cleared here and is set again only when the status changes to 已受控. The
        /// start time feeds the ActiveSeconds timeout.
        /// </summary>
        void Activate()
        {
            if (!IsActivated && IsCanActive)
            {
                IsCanActive = false;
                IsActivated = true;
                pressureController.doEnergized(2);
                activateStartTime = DateTime.Now;
            }
        }

        /// <summary>
        /// The output is switched off only if this class switched it on.
        /// </summary>
        void Deactivate()
        {
            if (IsActivated)
            {
                IsActivated = false;
                pressureController.doDeenergized(2);
            }
        }

        BradaTia.Instrument.Controllers.Controller pressureController = BradaTia.Instrument.Controllers.Controller.Entity;
        #endregion

        #region 单件使用时调用
        static ZeroReturner entity = new ZeroReturner();
        public static ZeroReturner Entity
        { get { return entity; } }

        #endregion

        #region param

        bool _enabled = false;
        float _zeroPresusre_kPa = 60.0f;
        float rateOfLimit = 0.3f;
        float _activeSeconds = 180.0f;
        bool _isActivated = false;
        /// <summary>
        /// The status handler arms this flag, and Activate clears it.
        /// </summary>
        bool IsCanActive = false;
        /// <summary>
        /// Counts consecutive pressure updates that meet the low-pressure, low-rate condition; any
        /// update that misses resets it to 0.
        /// </summary>
        int LowwerRateCounts = 0;
        DateTime activateStartTime = DateTime.Now;
        bool isQuartzPreOpen = false;
        DateTime QuartzPreOpenTime = DateTime.Now;
        #endregion

        #region method
        private ZeroReturner()
        {
            pressureController.OnPressureValueChanged += new OnPressureValueChangedEventHandler(pressureController_OnPressureValueChanged);
            pressureController.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(pressureController_OnControllingStatusChanged);
        }

        void pressureController_OnControllingStatusChanged(BradaTia.Instrument.Controllers.Controller sender, BradaTia.Instrument.Controllers.ControlStatus status)
        {
            // Both handlers do nothing unless Do3UseMode is 否.
            if (BradaTia.Instrument.Controllers.Controller.Entity.Do3UseMode != DO3UseModes.否) return;
            if (status != ControlStatus.已受控)
            {
                Deactivate();//脱离受控时关闭石英计保护电磁阀，当前版本默认石英计仅受控于2#阀
            }
            else
            {
                IsCanActive = true;
            }
            // Any status change cancels a pending quartz delay.
            isQuartzPreOpen = false;
        }

        void pressureController_OnPressureValueChanged(Controller sender, float value)
        {
            if (BradaTia.Instrument.Controllers.Controller.Entity.Do3UseMode != DO3UseModes.否) return;
            if (Enabled && IsCanActive && pressureController.ExternalModule.IsOnline)
            {
                float P = sender.Livedata.Pressure;
                // With the defaults, P = 55 and rate -0.2 meet the condition (55 <= 60 and 0.2 <=
                // 0.3), but a rate of 0.4 resets the count.
                if (sender.Status == ControlStatus.已受控 && P <= ZeroPressurekPa && Math.Abs(sender.RatesForZeroReturn) <= RateOfLimit)
                {
                    LowwerRateCounts += 1;

                }
                else LowwerRateCounts = 0;
                if (LowwerRateCounts >= 5)
                {

                    // A null ControllingModule takes the delayed branch, just as a quartz sensor
                    // does. The counter is not reset on that branch, and isQuartzPreOpen keeps
                    // later qualifying updates from restarting the delay.
                    if (sender.ControllingModule != null && !sender.ControllingModule.IsQuartzSensor)
                    {
                        Activate();
                        LowwerRateCounts = 0;
                    }
                    else if (!isQuartzPreOpen)
                    {
                        isQuartzPreOpen = true;
                        QuartzPreOpenTime = DateTime.Now;
                    }
                }
                // Once started, the delay expires regardless of later readings. It is only checked
                // while the outer conditions hold, so disabling or an offline module holds it
                // back.
                if (isQuartzPreOpen)
                {
                    TimeSpan span = DateTime.Now - QuartzPreOpenTime;
                    if (span.TotalSeconds >= 20.0)
                    {
                        Activate();
                        isQuartzPreOpen = false;
                        LowwerRateCounts = 0;
                    }

                }

            }
            // This check runs even when the class is disabled or the module is offline, so the
            // timeout still releases the output. For example, with ActiveSeconds at 180, the first
            // update at least 180 s after activation deactivates.
            if (IsActivated)
            {
                LowwerRateCounts = 0;
                TimeSpan span = DateTime.Now - activateStartTime;
                if (span.TotalSeconds >= ActiveSeconds)
                {
                    Deactivate();
                }

            }

        }

        /// <summary>
        /// float.Parse uses the current culture. Any exception, including one from null input,
        /// returns defaultValue.
        /// </summary>
        float TryParse(string s, float defaultValue)
        {
            try
            {
                float v = float.Parse(s);
                return v;
            }
            catch
            {
                return defaultValue;
            }
        }

        public void Load()
        {
            // A missing key yields "ON", so the feature is enabled by default.
            string strEnabled = doProfile.GetValue("DO3", "ZeroReturnerEnabled", "ON").Trim().ToUpper();//保存到DO.config
            string strZeroPressurekPa = doProfile.GetValue("ZeroReturner", "ZeroPressurekPa", "60").Trim();
            string strActiveSeconds = doProfile.GetValue("ZeroReturner", "ActiveSeconds", "180").Trim();
            string strRateLimit = doProfile.GetValue("ZeroReturner", "RateLimit", "0.3").Trim();
            // "ON" in any case, or "1", enables the feature; any other value, including "0",
            // disables it.
            Enabled = strEnabled.Trim().ToUpper() == "ON" || strEnabled.Trim() == "1";
            ZeroPressurekPa = TryParse(strZeroPressurekPa, 60.0f);
            ActiveSeconds = TryParse(strActiveSeconds, 180.0f);
            // The field is assigned directly, which bypasses the RateOfLimit property.
            rateOfLimit = TryParse(strRateLimit, 0.3f);
        }
        #endregion
    }

}
