// Stand-in for a safety valve on the output side of the stand-in controller (ControllerDevice):
// the valve of the pressure regulator that the pressure-regulator app tests.
using System;
using System.Globalization;

namespace Devices
{
    /// <summary>
    /// The valve opens when the output pressure reaches OpensAt (gauge kPa) and then vents the
    /// output faster than the controller can supply it, so the pressure falls at FlowRate whatever
    /// the controller does; it closes again below the reseat pressure, Blowdown under the opening
    /// pressure. NaN (the default, unless the environment variable SAFETY_VALVE_KPA gives a
    /// pressure) is no valve.
    /// </summary>
    public class SafetyValve
    {
        public const double FlowRate = 10.0;   // kPa/s
        public const double Blowdown = 0.1;    // of the opening pressure

        public double OpensAt = FromEnvironment();
        public bool IsOpen { get; private set; }
        private double output;

        private static double FromEnvironment()
        {
            double kPa;
            string text = Environment.GetEnvironmentVariable("SAFETY_VALVE_KPA");
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out kPa) ? kPa : double.NaN;
        }

        /// <summary>
        /// The output pressure after dt seconds, from the one the controller made (gauge kPa).
        /// </summary>
        public double Output(double controlled, double dt)
        {
            if (double.IsNaN(OpensAt))
                IsOpen = false;
            else if (!IsOpen && controlled >= OpensAt)
            {
                IsOpen = true;
                controlled = OpensAt;
            }
            else if (IsOpen)
            {
                controlled = Math.Min(controlled, output - FlowRate * dt);
                IsOpen = controlled > OpensAt * (1 - Blowdown);
            }
            return output = controlled;
        }
    }
}
