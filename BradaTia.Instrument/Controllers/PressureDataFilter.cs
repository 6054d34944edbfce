/*
 * Smooths pressure readings with one static filter state shared by all callers. Its enable flag
 * and blend factor come from the DataFilter section of Controller.config.
 */
namespace BradaTia.Instrument.Controllers
{
    using System;
    using System.Text;
    using BradaTia.Profile;
    using BradaTia.Windows.Forms;
    using BradaTia.Pressure;

    public class PressureDataFilter
    {
        public PressureDataFilter()
        {

        }

        static string path = string.Format("{0}\\Profile\\Controller.config", ApplicationEx.StartupPath);

        static iProfile _profile = null;
        static iProfile Profile
        {
            get
            {
                if (_profile == null)
                    _profile = new iProfile(path);
                return _profile;
            }
        }

        static float factor = 0.9f;
        static bool enable = true;

        static float lastFilteredData = float.NaN;

        const string section = "DataFilter";

        /// <summary>
        /// A parse failure resets both settings to their defaults, even if one of them was read
        /// correctly.
        /// </summary>
        static PressureDataFilter()
        {
            try
            {
                enable = bool.Parse(Profile.GetValue(section, "Enable", "True"));
                factor = float.Parse(Profile.GetValue(section, "Factor", "0.9"));
            }
            catch
            {
                enable = true;
                factor = 0.9f;
            }
        }

        public static float GetFilterResult(float newValue)
        {
            // When filtering is disabled or the input is NaN, the value passes straight through
            // and the stored state is left unchanged.
            if (!enable || float.IsNaN(newValue)) return newValue;

            if (float.IsNaN(lastFilteredData) || float.IsInfinity(lastFilteredData))
            {
                lastFilteredData = newValue;
                return lastFilteredData;
            }


            // The jump threshold is 1% of the controller's span URV−LRV, converted from the
            // controller's pressure unit to kPa.
            float threshold = (float)PressureUnits.Convert((Controller.Entity.URV - Controller.Entity.LRV) * 0.01,
                Controller.Entity.PressureUnit,
                PressureUnits.kPa);

            // Small changes are blended, with the new value weighted by factor: with factor 0.9,
            // last 100 and new 100.5, the result is 100.45. Larger jumps are taken as they are, so
            // real steps are followed at once.
            if (Math.Abs(newValue - lastFilteredData) < threshold)
                lastFilteredData = factor * newValue + (1 - factor) * lastFilteredData;
            else
                lastFilteredData = newValue;

            return lastFilteredData;

        }


}
}
