/*
 * Holds two feature switches, WLAN and PROFIBUS, in one shared instance that reads them once from
 * the Features section of host.config in the startup Profile folder. Each setter writes the
 * profile before it updates the cached field.
 */
using BradaTia.Profile;
using BradaTia.Windows.Forms;

namespace BradaTia.Instrument
{
    public class Features
    {
        static Features _entity = new Features();

        public static Features Entity
        {
            get { return _entity; }
        }
        private bool _WLAN;
        private bool _PROFIBUS;

        private iProfile hostProfile = new iProfile(string.Format(@"{0}\Profile\host.config", ApplicationEx.StartupPath));

        private Features()
        {
            // A missing key falls back to "true". A stored value that bool.Parse cannot read
            // throws, and that fails the class's static initialization.
            _WLAN = bool.Parse(hostProfile.GetValue("Features", "WLAN", "true"));
            _PROFIBUS = bool.Parse(hostProfile.GetValue("Features", "PROFIBUS", "true"));
        }

        public bool WLAN
        {
            get { return _WLAN; }
            set
            {
                hostProfile.SetValue("Features", "WLAN", value);
                _WLAN = value;
            }
        }

        public bool PROFIBUS
        {
            get { return _PROFIBUS; }
            set
            {
                hostProfile.SetValue("Features", "PROFIBUS", value);
                _PROFIBUS = value;
            }
        }
    }
}
