/*
 * Holds static on/off switches for the leakage, unstable-control and pump-overload fault alarms,
 * and decides for each reported IException whether an alarm is raised. Initialize loads the
 * switches from the ExceptionEnables section of Controller.config under the startup path, which is
 * the same file PressureDataFilter reads. Each setter writes its switch back to that file.
 * IsAlarmWhenExceptionOccurred reads the switches through their properties, and for the three
 * switchable faults it calls Controller.Entity.SetMeasure before returning true.
 */
namespace BradaTia.Instrument.Controllers
{
    using System.Collections.Generic;
    using BradaTia.Profile;
    using BradaTia.Windows.Forms;

    public class ControlExceptionManager
    {
        public ControlExceptionManager()
        {
        }

        private const string ExceptionEnablesSection = "ExceptionEnables";

        public static readonly Dictionary<int, int> NotPromptExceptionDic = new Dictionary<int, int>(8);

        /// <summary>
        /// Created once, when the type is first used, so the path is fixed at that moment from
        /// ApplicationEx.StartupPath.
        /// </summary>
        private static readonly iProfile ConfigProfile = new iProfile(string.Format("{0}\\Profile\\Controller.config", ApplicationEx.StartupPath));

        private static bool _LeakageExceptionEnabled = true;
        public static bool LeakageExceptionEnabled
        {
            get 
            {
                return _LeakageExceptionEnabled;
            }
            set 
            {
                // Writing only on an actual change means assigning the same value again does not
                // rewrite the config file.
                if (_LeakageExceptionEnabled != value)
                {
                    _LeakageExceptionEnabled = value;
                    ConfigProfile.SetValue(ExceptionEnablesSection, "LeakageException", _LeakageExceptionEnabled);
                }
            }
        }

        private static bool _ControlUnStableExceptionEnabled = true;
        public static bool ControlUnStableExceptionEnabled
        {
            get 
            {
                return _ControlUnStableExceptionEnabled;
            }
            set
            {
                if (_ControlUnStableExceptionEnabled != value)
                {
                    _ControlUnStableExceptionEnabled = value;
                    ConfigProfile.SetValue(ExceptionEnablesSection, "ControlUnStableException", _ControlUnStableExceptionEnabled);
                }
            }
        }

        private static bool _PumpOverloadExceptionEnabled = true;
        public static bool PumpOverloadExceptionEnabled
        {
            get
            {
                return _PumpOverloadExceptionEnabled;
            }
            set
            {
                if (_PumpOverloadExceptionEnabled != value)
                {
                    _PumpOverloadExceptionEnabled = value ;
                    ConfigProfile.SetValue(ExceptionEnablesSection, "PumpOverloadException", _PumpOverloadExceptionEnabled);
                }
            }
        }

        /// <summary>
        /// Assigns the backing fields directly, so loading does not trigger the setters' writes
        /// back to the profile. A missing key reads as "true". If bool.Parse rejects a value,
        /// loading stops there: flags read before it keep their loaded values, and flags after it
        /// keep what they already held, which is true at startup.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                _LeakageExceptionEnabled = bool.Parse(ConfigProfile.GetValue(ExceptionEnablesSection, "LeakageException", "true"));
                _ControlUnStableExceptionEnabled = bool.Parse(ConfigProfile.GetValue(ExceptionEnablesSection, "ControlUnStableException", "true"));
                _PumpOverloadExceptionEnabled = bool.Parse(ConfigProfile.GetValue(ExceptionEnablesSection, "PumpOverloadException", "true"));
            }
            catch { }
        }

        /// <summary>
        /// Returns true when the fault should be alarmed. Leakage and Stabilization follow their
        /// switches. PumpOverload also requires a pump-driven controller, so on other drive types
        /// it returns false even when enabled. BarometerUnconnected is true only while the
        /// barometer module is offline, PistonToEnd is always false, and any other value is true.
        /// </summary>
        public static bool IsAlarmWhenExceptionOccurred(IException exception)
        {
            switch (exception)
            {
                case IException.Leakage:
                    if (LeakageExceptionEnabled)
                    {
                        Controller.Entity.SetMeasure();
                        return true;
                    }
                    break;
                case IException.Stabilization:
                    if (ControlUnStableExceptionEnabled)
                    {
                        Controller.Entity.SetMeasure();
                        return true;
                    }
                    break;
                case IException.PumpOverload:
                    if (Controller.Entity.Driving == Drivings.Pump && PumpOverloadExceptionEnabled)
                    {
                        Controller.Entity.SetMeasure();
                        return true;
                    }
                    break;
                case IException.BarometerUnconnected:
                    if (!Controller.Entity.BarometerModule.IsOnline)
                    {
                        return true;
                    }
                    break;
                case IException.PistonToEnd:
                    return false;
                default:
                    return true;
            }
            return false;
        }
    }
}
