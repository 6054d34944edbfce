/*
 * Keeps the booster motor current as a static value backed by BoosterParam.config under the
 * startup path. The value is loaded once, when the class is first used, and written back to the
 * profile on each assignment.
 */
using BradaTia.Profile;
using BradaTia.Windows.Forms;

namespace BradaTia.Instrument.Controllers
{
    public class BoosterParamProfile
    {
        private static iProfile _profile = null;
        private static iProfile Profile
        {
            get
            {
                if (_profile == null)
                    _profile = new iProfile(string.Format(@"{0}\Profile\BoosterParam.config", ApplicationEx.StartupPath));
                return _profile;
            }
        }

        private static float motorCurrent = 1.8f;
        public static float MotorCurrent
        {
            get { return BoosterParamProfile.motorCurrent; }
            set 
            {
                // The cached value changes only when the profile write succeeds, so a failed write
                // leaves MotorCurrent at its previous value.
                if (Profile.SetValue("MotorCurrent", "MotorCurrent", value.ToString(System.Globalization.CultureInfo.InvariantCulture)))
                {
                    BoosterParamProfile.motorCurrent = value;
                }
            }
        }

        static BoosterParamProfile()
        {
            // float.Parse uses the invariant culture, so the period-formatted value is read the same
            // under any current culture.
            BoosterParamProfile.motorCurrent = float.Parse(Profile.GetValue("MotorCurrent", "MotorCurrent", "1.8"), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
