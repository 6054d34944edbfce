using System;
using System.Collections.Generic;
using BradaTia.Pressure;

namespace BradaTia.Instrument.Controllers
{
    /// <summary>
    /// One switch action: the pressure at which the switch changed, in PressurUnit, and the
    /// state it changed to.
    /// </summary>
    public class STAction
    {
        public STAction(float pressure, PressureUnit pressurUnit, STStatus status)
        {
            Pressure = pressure;
            PressurUnit = pressurUnit;
            Status = status;
        }

        public float Pressure { get; set; }
        public PressureUnit PressurUnit { get; set; }
        public STStatus Status { get; set; }
    }

    /// <summary>
    /// The readings of one switch channel, oldest first.
    /// </summary>
    public class SwitchInfo : List<STAction>
    {
        public void Add(float pressure, PressureUnit pressurUnit, STStatus status)
        {
            Add(new STAction(pressure, pressurUnit, status));
        }
    }

    /// <summary>
    /// The pressure-unit codes of the controller and the PressureUnits guids they stand for.
    /// </summary>
    public static class ControllerPressureUnitsMap
    {
        private static readonly int[] guids = new int[] { 1, 2, 0, 12, 5, 4, 3, 10 };

        /// <summary>
        /// kPa for a code the controller does not define.
        /// </summary>
        public static int GetSystemPressureUnitId(byte code)
        {
            return code < guids.Length ? guids[code] : 1;
        }
    }
}
