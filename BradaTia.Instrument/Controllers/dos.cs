/*
 * Drives two digital outputs, each from its own condition, using readings from Controller.Entity.
 * Drive works out a wanted state per output, compares it with the last state kept in _Status, and
 * calls doEnergized or doDeenergized only on a change. The vacuum-pump, bypass and pressure-value
 * conditions use the limits and status masks held here. They are switched off whenever the
 * controller's current status is not enabled in the matching mask. The class is used through the
 * lazily created Entity instance.
 */
namespace BradaTia.Instrument.Controllers
{
    public class dos
    {
        public enum DrivingCondition : int
        {
            OFF = -1,
            Stable = 10,//边沿
            Measure = 0,//状态相符，测量,控制,排气
            Control = 1,
            Vent = 2,
            Vacuumpump = 20,
            PressureOverrange = 30,
            Bypass = 40,
            PressureValue = 50
        }
        /// <summary>
        /// The last state written to each output, true meaning energized; index i matches
        /// _Conditions and vacuumIsStarted.
        /// </summary>
        private bool[] _Status = new bool[2] { false, false };
        private DrivingCondition[] _Conditions = new DrivingCondition[2] { DrivingCondition.OFF, DrivingCondition.OFF };
        /// <summary>
        /// Drive uses the same index for this array, _Status and vacuumIsStarted, and the last two
        /// hold two entries. An assigned array must therefore have no more than two entries.
        /// </summary>
        public DrivingCondition[] Conditions
        {
            get { return _Conditions; }
            set
            {
                _Conditions = value;
            }
        }

        private double vacuumLower = -100.0;
        public double VacuumLower
        {
            get { return vacuumLower; }
            set
            {
                vacuumLower = value;
            }
        }

        private double vacuumUpper = 0;
        public double VacuumUpper
        {
            get { return vacuumUpper; }
            set
            {
                vacuumUpper = value;
            }
        }
        /// <summary>
        /// Bit mask of controller statuses for which the vacuum pump may run, read by
        /// IsVacuumStatusActive from bit 4 up. The setter maps Measure to 16, Control to 32, Vent
        /// to 64 and OFF to all three (112 = 16 + 32 + 64). Any other integer is stored as a raw
        /// mask.
        /// </summary>
        private int vacuumStatus = 112;
        public int VacuumStatus
        {
            get { return vacuumStatus; }
            set
            {
                switch (value)
                {
                    case (int)dos.DrivingCondition.OFF: vacuumStatus = 112; break;
                    case (int)dos.DrivingCondition.Measure: vacuumStatus = 16; break;
                    case (int)dos.DrivingCondition.Control: vacuumStatus = 32; break;
                    case (int)dos.DrivingCondition.Vent: vacuumStatus = 64; break;
                    default: vacuumStatus = value; break;
                }
            }
        }
        
        private bool[] vacuumIsStarted = new bool[] { false, false };




        private double bypassLower = -100.0;
        public double BypassLower
        {
            get { return bypassLower; }
            set
            {
                bypassLower = value;
            }
        }

        private double bypassUpper = 0;
        public double BypassUpper
        {
            get { return bypassUpper; }
            set
            {
                bypassUpper = value;
            }
        }

        /// <summary>
        /// Mask of statuses for which the bypass output is allowed, bit n meaning status value n; 7
        /// sets bits 0 to 2. pressureValueStatus uses the same layout.
        /// </summary>
        private byte bypassStatus = 7;
        public byte BypassStatus
        {
            get { return bypassStatus; }
            set
            {
                bypassStatus = value;
            }
        }


        private double pressureValueLower = -100.0;
        public double PressureValueLower
        {
            get { return pressureValueLower; }
            set
            {
                pressureValueLower = value;
            }
        }

        private double pressureValueUpper = 0;
        public double PressureValueUpper
        {
            get { return pressureValueUpper; }
            set
            {
                pressureValueUpper = value;
            }
        }

        private byte pressureValueStatus = 7;
        public byte PressureValueStatus
        {
            get { return pressureValueStatus; }
            set
            {
                pressureValueStatus = value;
            }
        }
        /// <summary>
        /// Status value s tests bit s + 4: status 0 gives 16, 1 gives 32 and 2 gives 64.
        /// </summary>
        public bool IsVacuumStatusActive
        {
            get
            {
                int status = 1 << ((int)Instrument.Controllers.Controller.Entity.Status + 4);
                return ((vacuumStatus & status) == status);
            }
        }

        public bool IsBypassStatusActive
        {
            get
            {
                int status = 1 << (int)Instrument.Controllers.Controller.Entity.Status;
                return ((bypassStatus & status) == status);
            }
        }
        public bool IsPressureValueStatusActive
        {
            get
            {
                int status = 1 << (int)Instrument.Controllers.Controller.Entity.Status;
                return ((pressureValueStatus & status) == status);
            }
        }
        
        /// <summary>
        /// Created on the first read of Entity; the private constructor keeps it the only instance.
        /// </summary>
        private static dos entity = null;
        public static dos Entity
        {
            get
            {
                if (entity == null) entity = new dos();
                return entity;
            }
        }
        private dos() { }

        public void Drive()
        {
            // OFF only switches an energized output off; an output already off is skipped.
            for (byte i = 0; i < _Conditions.Length; i++)
            {
                bool b = true;
                if (_Conditions[i] == DrivingCondition.OFF)
                {
                    if (_Status[i])
                        b = false;
                    else
                        continue;
                }
                else if (_Conditions[i] == DrivingCondition.Stable)
                {
                    //Stable
                    b = Instrument.Controllers.Controller.Entity.IsStabled;
                }
                else if (_Conditions[i] == DrivingCondition.PressureOverrange)
                {
                    //overrange
                    b = Instrument.Controllers.Controller.Entity.IsOverpressure;
                }
                else if (_Conditions[i] == DrivingCondition.Vacuumpump)
                {
                    // When the status is not enabled, the pump output is switched off directly,
                    // its hysteresis flag is cleared, and the common change step is skipped.
                    if (vacuumStatus >= 0 && !IsVacuumStatusActive)
                    {
                        if (_Status[i])
                        {
                            b = false;
                            vacuumIsStarted[i] = false;
                            _Status[i] = b;
                            Instrument.Controllers.Controller.Entity.doDeenergized(i);
                        }
                        continue;
                    }
                    // Applies hysteresis to the supply module pressure: above vacuumUpper the pump
                    // starts, below vacuumLower it stops, and in between it keeps its last state.
                    // With limits −100 and 0, readings 5, −50, −101, −50 give on, on, off, off.
                    if (Instrument.Controllers.Controller.Entity.VSuppyModule.Pressure > vacuumUpper)
                    {
                        b = true;
                        vacuumIsStarted[i] = true;
                    }
                    else if (Instrument.Controllers.Controller.Entity.VSuppyModule.Pressure < vacuumLower)
                    {
                        b = false;
                        vacuumIsStarted[i] = false;
                    }
                    else
                    {
                        if (vacuumIsStarted[i]) b = true;
                        else b = false;
                    }
                }
                else if (_Conditions[i] == DrivingCondition.Bypass)
                {
                    if (bypassStatus >= 0 && !IsBypassStatusActive)
                    {
                        if (_Status[i])
                        {
                            b = false;
                            _Status[i] = b;
                            Instrument.Controllers.Controller.Entity.doDeenergized(i);
                        }
                        continue;
                    }
                    // In gauge mode AtmospherekPa is subtracted from the live pressure before the
                    // comparison; otherwise the raw reading is used. The pressure-value condition
                    // does the same.
                    double p = Instrument.Controllers.Controller.Entity.PressureType == Pressure.PressureType.Gauge ? Instrument.Controllers.Controller.Entity.Livedata.Pressure - Controllers.Controller.Entity.AtmospherekPa
                        : Instrument.Controllers.Controller.Entity.Livedata.Pressure;
                    // The limits select one of three modes. If the upper limit is 0 or less, the
                    // output turns on above bypassUpper and stays on until below bypassLower; with
                    // −80 and −20 it turns on at −19 and off at −81. If the lower limit is 0 or
                    // more, it turns on below bypassLower and stays on until above bypassUpper.
                    // Otherwise it is off inside the inclusive band and on outside it.
                    if (BypassUpper <= 0)
                    {
                        if (_Status[i])
                        {
                            b = !(p < bypassLower);
                        }
                        else
                        {
                            b = p > bypassUpper;
                        }
                    }
                    else if (bypassLower >= 0)
                    {
                        if (_Status[i])
                        {
                            b = !(p > bypassUpper);
                        }
                        else
                        {
                            b = p < bypassLower;
                        }
                    }
                    else
                    {
                        if (p >= bypassLower && p <= bypassUpper)
                        {
                            b = false;
                        }
                    }
                }
                else if (_Conditions[i] == DrivingCondition.PressureValue)
                {
                    if (pressureValueStatus >= 0 && !IsPressureValueStatusActive)
                    {
                        if (_Status[i])
                        {
                            b = false;
                            _Status[i] = b;
                            Instrument.Controllers.Controller.Entity.doDeenergized(i);
                        }
                        continue;
                    }
                    double p = Instrument.Controllers.Controller.Entity.PressureType == Pressure.PressureType.Gauge ? Instrument.Controllers.Controller.Entity.Livedata.Pressure - Controllers.Controller.Entity.AtmospherekPa
                        : Instrument.Controllers.Controller.Entity.Livedata.Pressure;
                    // The output is on exactly while the pressure is inside the inclusive band,
                    // with no hysteresis.
                    if (p >= pressureValueLower && p <= pressureValueUpper)
                    {
                        b = true;
                    }
                    else
                    {
                        b = false;
                    }
                }
                else if (_Conditions[i] == DrivingCondition.Control
                    || _Conditions[i] == DrivingCondition.Measure
                    || _Conditions[i] == DrivingCondition.Vent)
                {
                    // Compares by numeric value: Measure 0, Control 1 and Vent 2 are cast straight
                    // to ControlStatus.
                    b = Instrument.Controllers.Controller.Entity.Status == (Instrument.Controllers.ControlStatus)_Conditions[i];
                }
                // Every other condition clears the flag, so an output later switched to Vacuumpump
                // starts from off when the pressure is between the limits.
                if (_Conditions[i] != DrivingCondition.Vacuumpump)
                {
                    vacuumIsStarted[i] = false;
                }
                

                // Outputs are written only on a change, so repeated Drive calls with unchanged
                // readings send nothing.
                if (b != _Status[i])
                {
                    if (b)
                        Instrument.Controllers.Controller.Entity.doEnergized(i);
                    else
                        Instrument.Controllers.Controller.Entity.doDeenergized(i);
                    _Status[i] = b;
                }
            }
        }
    }
}
