/*
 * Holds the lower and upper auto-vent pressure limits as static values and reloads them from
 * configuration. Init picks string defaults by the current controller's category, then reads
 * Controller.config under the section named by the controller's ConfigCategoryAndVersion, passing
 * those defaults as fallbacks, and parses any non-empty result into the limits. Until Init runs,
 * the field initializers 300 and 2000 apply, which match the defaults for IPM, SPML, SPMM and
 * every other category.
 */
using BradaTia.Instrument.Controllers;
using BradaTia.Profile;

namespace BradaTia.Instrument.Controllers
{
    public static class AutoVentParamManager
    {
        #region AutoVentParam
        public static float AutoVentPressureLower
        {
            get { return autoVentPressureLower; }
            set { autoVentPressureLower = value; }
        }
        public static float AutoVentPressureUpper
        {
            get { return autoVentPressureUpper; }
            set { autoVentPressureUpper = value; }
        }

        static float autoVentPressureLower = 300;
        static float autoVentPressureUpper = 2000;

        #endregion


        /// <summary>
        /// 初始化参数到默认值
        /// </summary>
        public static void Init()
        {
            string autoVentPressureStr = "";

            string AutoVentPressureLowerStr = "";
            string AutoVentPressureUpperStr = "";

            // Controller.Entity must be set before Init. The category chooses the defaults: IPLD
            // gives 100 to 250, IPLL gives 100 to 600, and every other category gives 300 to 2000.
            switch (Controller.Entity.Category)
            {
                case Categories.IPLD:
                    {
                        autoVentPressureStr = "100";

                        AutoVentPressureLowerStr = "100";
                        AutoVentPressureUpperStr = "250";
                        break;
                    }
                case Categories.IPLL:
                    {
                        autoVentPressureStr = "250";

                        AutoVentPressureLowerStr = "100";
                        AutoVentPressureUpperStr = "600";
                        break;
                    }
                case Categories.IPM:
                case Categories.SPML:
                case Categories.SPMM:
                    {
                        autoVentPressureStr = "600";

                        AutoVentPressureLowerStr = "300";
                        AutoVentPressureUpperStr = "2000";
                        break;
                    }
                default:
                    {
                        autoVentPressureStr = "600";

                        AutoVentPressureLowerStr = "300";
                        AutoVentPressureUpperStr = "2000";
                        break;
                    }
            }
            
            // The path is built from the application startup folder, so the file sits in its
            // Profile subfolder.
            BradaTia.Profile.iProfile profile_Controller = new iProfile(string.Format("{0}\\Profile\\Controller.config", BradaTia.Windows.Forms.ApplicationEx.StartupPath));

            string lowerStr = profile_Controller.GetValue(Controller.Entity.ConfigCategoryAndVersion, "AutoVentPressureLower", AutoVentPressureLowerStr);
            string upperStr = profile_Controller.GetValue(Controller.Entity.ConfigCategoryAndVersion, "AutoVentPressureUpper", AutoVentPressureUpperStr);
            // An empty string leaves the current limit unchanged. A non-numeric string makes
            // float.Parse throw out of Init, and parsing follows the current culture.
            if (!string.IsNullOrEmpty(lowerStr))
                autoVentPressureLower = float.Parse(lowerStr);

            if (!string.IsNullOrEmpty(upperStr))
                AutoVentPressureUpper = float.Parse(upperStr);

            BradaTia.Profile.iProfile profile_ControlParameters = new iProfile(string.Format("{0}\\Profile\\ControlParameters.config", BradaTia.Windows.Forms.ApplicationEx.StartupPath));
            string autoventPresureKpastr = profile_ControlParameters.GetValue("Controlparameters", "AutoVentPressurekPa", autoVentPressureStr);
        }
    }
}
