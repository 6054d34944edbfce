using System;
using System.Windows.Forms;
using BradaTia.Instrument.Controllers;
using BradaTia.Instrument.Multimeters;
using BradaTia.Pressure;
using BradaTia.Profile;
using BradaTia.Windows.Forms;
using Dalrafen.Extensions.ZeroReturner;

namespace Dalrafen
{
    public static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(Start());
        }

        /// <summary>
        /// The start order: the controller (probed on COM4, initialized, polling started; the
        /// polling also drives the digital outputs, dos), the pressure unit last chosen, the
        /// multimeter with its mission, the helpers on the controller's events, then the pages.
        /// </summary>
        public static MainForm Start()
        {
            Controller controller = Controller.Entity;
            if (controller.Initialize(false))
                controller.Start();
            string unitId = new iProfile(string.Format("{0}\\Profile\\Controller.config", ApplicationEx.StartupPath)).GetValue("Pressure", "UnitID");
            if (unitId != string.Empty)
                controller.PressureUnit = PressureUnits.GetUnitByGuid(int.Parse(unitId));

            Multimeter multimeter = Multimeter.Entity;
            if (multimeter.Enabled)
                multimeter.SetMeasurement(MeasuringMode.mA);

            LiquidVaporSeperator.Entity.Load();
            ZeroReturner.Entity.Load();

            return new MainForm();
        }
    }
}
