/*
 * Maps single command characters to handler methods, and those handlers act on the pressure
 * controller or record settings in DpiStatus. InitialDpiHandler fills the table and starts the
 * DpiThread worker. After that, DpiCommandFactory.CreateCommand looks up each parsed piece through
 * GetHandler, and the worker runs the queued commands one at a time on its own thread. Handlers
 * read ParaValueSelection for integer selection codes or ParaValue for float values. An invalid
 * selection sets the "@01" error through DpiCommandFactory.SetCommandError, while a controller
 * call that fails is logged and signalled with ISusi.BeepError instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using BradaTia;
using BradaTia.Profile;
using BradaTia.Pressure;
using BradaTia.Advantech;
using BradaTia.Instrument.Controllers;
using BradaTia.Windows.Forms;
using Dalrafen.Libs;

namespace Dalrafen.Instructions.DPI520
{
    public class DpiCommandManager
    {
        #region Singleton
        /// <summary>
        /// Double-checked locking: the volatile field makes a fully built instance visible to
        /// threads that skip the lock.
        /// </summary>
        private static volatile DpiCommandManager _entity = null;
        public static object SyncObj = new object();

        public static DpiCommandManager Entity
        {
            get
            {
                if (_entity == null)
                {
                    lock (SyncObj)
                    {
                        if (_entity == null)
                        {
                            _entity = new DpiCommandManager();
                        }
                    }
                }

                return _entity;
            }
        }
        #endregion

        /// <summary>
        /// Keys are case-sensitive characters, but ParseCommands upper-cases the whole input first,
        /// so only the upper-case letters and '/', '*', '@' can ever match. Both InitialDpiHandler
        /// and UnInitialDpiHandler mutate this table.
        /// </summary>
        private Dictionary<char, System.Action<DpiCommand>> BaseHandlerList = new Dictionary<char, System.Action<DpiCommand>>();

        public DpiCommandManager()
        {
        }

        /// <summary>
        /// Must run before commands arrive, because CreateCommand drops every piece whose first
        /// character has no entry here.
        /// </summary>
        public void InitialDpiHandler()
        {
            // Clearing first lets this method run more than once; otherwise Dictionary.Add would
            // throw on the first duplicate key.
            BaseHandlerList.Clear();

            // M and R share SetRemote, and E and F share SetIsolationValve, so each pair behaves
            // identically.
            BaseHandlerList.Add('M', new Action<DpiCommand>(SetRemote));
            BaseHandlerList.Add('R', new Action<DpiCommand>(SetRemote));
            BaseHandlerList.Add('S', new Action<DpiCommand>(SetScaleUnits));
            BaseHandlerList.Add('U', new Action<DpiCommand>(SetUnits));
            BaseHandlerList.Add('D', new Action<DpiCommand>(SetDataSelect));
            BaseHandlerList.Add('N', new Action<DpiCommand>(SetOutputDataFormat));
            BaseHandlerList.Add('I', new Action<DpiCommand>(Interrupt));
            BaseHandlerList.Add('W', new Action<DpiCommand>(SetWaitingSecondsInLimits));
            BaseHandlerList.Add('C', new Action<DpiCommand>(SetControllerStatus));
            BaseHandlerList.Add('P', new Action<DpiCommand>(SetTargetPressure));
            BaseHandlerList.Add('/', new Action<DpiCommand>(SetRatio));
            BaseHandlerList.Add('*', new Action<DpiCommand>(SetPreset));
            BaseHandlerList.Add('@', new Action<DpiCommand>(SetErrorReportingStatus));
            BaseHandlerList.Add('J', new Action<DpiCommand>(SetSlewrateMode));
            BaseHandlerList.Add('V', new Action<DpiCommand>(SetSlewrate));
            BaseHandlerList.Add('O', new Action<DpiCommand>(Zero));
            BaseHandlerList.Add('B', new Action<DpiCommand>(SetTareValue));
            BaseHandlerList.Add('T', new Action<DpiCommand>(SetTareStatus));
            BaseHandlerList.Add('E', new Action<DpiCommand>(SetIsolationValve));
            BaseHandlerList.Add('F', new Action<DpiCommand>(SetIsolationValve));

            // Start empties the buffer and command queues and replaces any running worker, so
            // input received before this point is discarded.
            DpiThread.Entity.Start();
        }

        public void UnInitialDpiHandler()
        {
            // With the table empty, every later GetHandler call returns null, so incoming commands
            // are parsed into nothing and ignored.
            BaseHandlerList.Clear();

            DpiThread.Entity.Stop();
        }


        /// <summary>
        /// A null result is not an error; CreateCommand simply skips that piece without setting an
        /// error code.
        /// </summary>
        public Action<DpiCommand> GetHandler(char controlCode)
        {
            if (BaseHandlerList.ContainsKey(controlCode))
            {
                return BaseHandlerList[controlCode];
            }
            else
            {
                return null;
            }
        }

        private void SetRemote(DpiCommand command)
        {
            // A selection of -1 means the command carried no digits: "R" alone only unlocks the
            // screen. "R0" unlocks and vents, "R1" locks and vents, and any other number, such as
            // "R2", sets the "@01" error.
            switch (command.ParaValueSelection)
            {
                case -1:
                    ScreenLocker.Entity.Lcoked = false;
                    break;
                case 0:
                    ScreenLocker.Entity.Lcoked = false;
                    Controller.Entity.Vent();
                    break;
                case 1:
                    ScreenLocker.Entity.Lcoked = true;
                    Controller.Entity.Vent();
                    break;
                default:
                    DpiCommandFactory.SetCommandError();
                    break;
            }
        }

        /// <summary>
        /// Tare status = 0 means cancel Tare, 1 means Tare at current pressure.
        /// Tare track the change of the machine's pressure gradually.
        /// </summary>
        /// <param name="command"></param>
        private void SetTareStatus(DpiCommand command)
        {
            // Only "T0" and "T1" are accepted; a bare "T" leaves the selection at -1 and falls
            // through to the "@01" error.
            switch (command.ParaValueSelection)
            {
                case 0:
                    Controller.Entity.HeadCorrection.Enabled = false;
                    break;
                case 1:
                    Controller.Entity.HeadCorrection.Enabled = true;
                    break;
                default:
                    DpiCommandFactory.SetCommandError();
                    break;
            }
        }

        private void SetSlewrate(DpiCommand command)
        {
            // The limits are read from the controller profile, falling back to the controller's
            // own SlewRateLower and SlewRateUpper. They are then converted from kPa into the
            // current pressure unit, so the check compares values in the unit the client uses.
            var profile = new iProfile(string.Format("{0}\\Profile\\Controller.config", ApplicationEx.StartupPath));
            var lowStr = profile.GetValue(Controller.Entity.ConfigCategoryAndVersion, "MinSlewrate", Controller.Entity.SlewRateLower.ToString());
            var heightStr = profile.GetValue(Controller.Entity.ConfigCategoryAndVersion, "MaxSlewrate", Controller.Entity.SlewRateUpper.ToString());
            var lowerlmtkPa = float.Parse(lowStr);
            var upperlmtkPa = float.Parse(heightStr);

            var minSlewrate = System.Convert.ToSingle(Math.Round(PressureUnits.ConvertFromKPa(lowerlmtkPa, Controller.Entity.PressureUnit), 4));
            var maxSlewrate = System.Convert.ToSingle(Math.Round(PressureUnits.ConvertFromKPa(upperlmtkPa, Controller.Entity.PressureUnit), 4));

            // An out-of-range value is logged and beeped but sets no DpiStatus error, so a later
            // status read does not show it.
            if (command.ParaValue < minSlewrate || command.ParaValue > maxSlewrate)
            {
                LogHelper.WriteError(GetType(), String.Format("SetSlewrate: Set Controller Out of limit {0}-{1}.",
                    minSlewrate, maxSlewrate));
                ISusi.BeepError();
                return;
            }

            // The stored parameters are loaded first so that only SlewRate differs from the
            // current settings when they are sent back to the controller.
            var parameters = new ControlParameters();
            ((iProfile)parameters).Load();
            parameters.SlewRate = command.ParaValue;
            if (!Controller.Entity.SetControlParameters(parameters))
            {
                LogHelper.WriteError(GetType(), String.Format("SetSlewrate: Set Controller Slew-rate failed."));
                ISusi.BeepError();
                return;
            }
        }

        private void SetTareValue(DpiCommand command)
        {
            // -1 is the ParaValue default when "B" has no digits, so a bare "B" is rejected; an
            // explicit "B-1" is rejected the same way.
            if (command.ParaValue == -1f)
            {
                DpiCommandFactory.SetCommandError();
                return;
            }

            // The tare is converted from the controller's current unit into the unit named "Pa",
            // then rounded to 5 decimals.
            Controller.Entity.HeadCorrection.Correction = Math.Round(PressureUnits.Convert(command.ParaValue, Controller.Entity.PressureUnit, PressureUnits.GetUnitByName("Pa")), 5);
        }

        private void SetIsolationValve(DpiCommand command)
        {
            // Selections 20 and 21 take exactly the same path as 0 and 1. The DpiStatus flag
            // changes only when the controller call succeeds, so the flag keeps its old value
            // after a failure.
            switch (command.ParaValueSelection)
            {
                case 0:   // Close
                case 20:   // Close - fast rate
                    if (!Controller.Entity.SetDiffPresHLConnectStatus(0))
                    {
                        LogHelper.WriteError(GetType(), String.Format("SetIsolationValve: Set Controller Isolation-Valve failed."));
                        ISusi.BeepError();
                    }
                    else
                        DpiStatus.Entity.isolateValveOpend = false;
                    break;
                case 1: // Open
                case 21:   // Open - fast rate
                    if (!Controller.Entity.SetDiffPresHLConnectStatus(1))
                    {
                        LogHelper.WriteError(GetType(), String.Format("SetIsolationValve: Set Controller Isolation-Valve failed."));
                        ISusi.BeepError();
                    }
                    else
                        DpiStatus.Entity.isolateValveOpend = true;
                    break;
                default:
                    DpiCommandFactory.SetCommandError();
                    break;
            }
        }

        /// <summary>
        /// Zero the controlling module.
        /// </summary>
        /// <param name="command"></param>
        private void Zero(DpiCommand command)
        {
            try
            {
                // Only "O1" zeroes the controlling module. A bare "O" (selection -1) or "O0" gets
                // the "@01" error.
                switch (command.ParaValueSelection)
                {
                    case 1:
                        if (!Controller.Entity.Zero(Controller.Entity.ControllingModule))
                        {
                            LogHelper.WriteError(GetType(), String.Format("Zero: Zero Controller failed."));
                            ISusi.BeepError();
                        }
                        break;
                    default:
                        DpiCommandFactory.SetCommandError();
                        return;
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteError(GetType(), String.Format("Zero: Param={0}, Exception={1}", command.ParaValueSelection, e.Message));
                ISusi.BeepError();
            }
        }

        private void SetErrorReportingStatus(DpiCommand command)
        {
            switch (command.ParaValueSelection)
            {
                case 0:
                    DpiStatus.Entity.ShowError = false;
                    break;
                case 1:
                    DpiStatus.Entity.ShowError = true;
                    break;
                default:
                    DpiCommandFactory.SetCommandError();
                    break;
            }
        }

        private void SetOutputDataFormat(DpiCommand command)
        {
            // Accepts 0 to 8 except 6 and stores the whole command text, e.g. "N3". A bare "N" has
            // selection -1 and fails the lower bound.
            if (command.ParaValueSelection != 6 && command.ParaValueSelection >= 0 && command.ParaValueSelection <= 8)
            {
                DpiStatus.Entity.OutputFormat = command.ConstructStr;
            }
            else
            {
                DpiCommandFactory.SetCommandError();
            }
        }

        private void SetSlewrateMode(DpiCommand command)
        {
            // The single '&' evaluates both sides, but with plain bool comparisons the result
            // matches '&&'. For example, "J2" is stored and "J3" sets the error.
            if (command.ParaValueSelection >= 0 & command.ParaValueSelection <= 2)
            {
                DpiStatus.Entity.RateMode = command.ConstructStr;
            }
            else
            {
                DpiCommandFactory.SetCommandError();
            }
        }

        /// <summary>
        /// Waiting seconds before the slewrate limits are tripped
        /// </summary>
        /// <param name="command"></param>
        private void SetWaitingSecondsInLimits(DpiCommand command)
        {
            // 'W' is a value command, so the float is used. For "W5", the char and the formatted
            // string concatenate to "W005". A bare "W" keeps -1 and is rejected.
            if (command.ParaValue >= 0f & command.ParaValue <= 100f)
            {
                DpiStatus.Entity.WaitLimitTime = command.ControlCode + command.ParaValue.ToString("000");
            }
            else
            {
                DpiCommandFactory.SetCommandError();
            }
        }

        private void SetRatio(DpiCommand command)
        {
            // Selections 0 to 11 pass. Ratio is stored before the pressure range check, so the
            // status keeps the new ratio even if the pressure is then refused.
            if (command.ParaValueSelection >= 0 & command.ParaValueSelection <= 11)
            {
                DpiStatus.Entity.Ratio = command.ConstructStr;
                try
                {
                    // Scales the current target by selection/10. For example, a target of 200 with
                    // "/5" gives 200*5/10 = 100, and "/10" keeps 200.
                    var tempCal = Controller.Entity.TargetPressure * command.ParaValueSelection / 10;
                    if (tempCal < Controller.Entity.SetpointLower || tempCal > Controller.Entity.SetpointUpper)
                    {
                        LogHelper.WriteError(GetType(), String.Format("SetTargetPressure: Overrange, Param={0}, Lower={1}, Upper = {2}",
                            command.ParaValueSelection, Controller.Entity.SetpointLower, Controller.Entity.SetpointUpper));

                        ISusi.BeepError();
                        return;
                    }


                    // Because '||' short-circuits, SetControl runs only after SetTargetPressure
                    // succeeds; either failing gives one log entry and one beep.
                    if (!Controller.Entity.SetTargetPressure(tempCal) || !Controller.Entity.SetControl())
                    {
                        LogHelper.WriteError(GetType(), String.Format("SetTargetPressure: Set Controller Target-pressure failed."));
                        ISusi.BeepError();
                    }

                }
                catch (Exception e)
                {
                    LogHelper.WriteError(GetType(), String.Format("SetTargetPressure: Param={0}, Exception={1}", command.ParaValue, e.Message));
                    ISusi.BeepError();
                }
            }
            else
            {
                DpiCommandFactory.SetCommandError();
            }
        }

        private void SetPreset(DpiCommand command)
        {
            // Preset is recorded before the range check, so even a rejected selection such as
            // "*15" is stored. An accepted preset also overwrites Ratio with the same text.
            DpiStatus.Entity.Preset = command.ConstructStr;
            if (command.ParaValueSelection >= 0 & command.ParaValueSelection <= 11)
            {
                DpiStatus.Entity.Ratio = command.ConstructStr;
                try
                {
                    // The same scaling as SetRatio: the current target times selection/10.
                    var tempCal = Controller.Entity.TargetPressure * command.ParaValueSelection / 10;
                    if (tempCal < Controller.Entity.SetpointLower || tempCal > Controller.Entity.SetpointUpper)
                    {
                        LogHelper.WriteError(GetType(), String.Format("SetTargetPressure: Overrange, Param={0}, Lower={1}, Upper = {2}",
                            command.ParaValueSelection, Controller.Entity.SetpointLower, Controller.Entity.SetpointUpper));

                        ISusi.BeepError();
                        return;
                    }


                    if (!Controller.Entity.SetTargetPressure(tempCal) || !Controller.Entity.SetControl())
                    {
                        LogHelper.WriteError(GetType(), String.Format("SetTargetPressure: Set Controller Target-pressure failed."));
                        ISusi.BeepError();
                    }

                }
                catch (Exception e)
                {
                    LogHelper.WriteError(GetType(), String.Format("SetTargetPressure: Param={0}, Exception={1}", command.ParaValue, e.Message));
                    ISusi.BeepError();
                }
            }
            else
            {
                DpiCommandFactory.SetCommandError();
            }
        }

        /// <summary>
        /// 'P' is a value command, so the float ParaValue is the setpoint in the current unit. A
        /// bare "P" leaves -1, which is then tested against the setpoint range like any other
        /// value.
        /// </summary>
        private void SetTargetPressure(DpiCommand command)
        {
            try
            {
                float tempCal = command.ParaValue;
                if (tempCal < Controller.Entity.SetpointLower || tempCal > Controller.Entity.SetpointUpper)
                {
                    LogHelper.WriteError(GetType(), String.Format("SetTargetPressure: Overrange, Param={0}, Lower={1}, Upper = {2}",
                        command.ParaValueSelection, Controller.Entity.SetpointLower, Controller.Entity.SetpointUpper));

                    ISusi.BeepError();
                    return;
                }


                // SetControl is attempted only when the new target was accepted, so a refused
                // setpoint does not start control.
                if (!Controller.Entity.SetTargetPressure(tempCal) || !Controller.Entity.SetControl())
                {
                    LogHelper.WriteError(GetType(), String.Format("SetTargetPressure: Set Controller Target-pressure failed."));
                    ISusi.BeepError();
                }

            }
            catch (Exception e)
            {
                LogHelper.WriteError(GetType(), String.Format("SetTargetPressure: Param={0}, Exception={1}", command.ParaValue, e.Message));
                ISusi.BeepError();
            }
        }

        private void SetControllerStatus(DpiCommand command)
        {
            try
            {
                // Only 0 (vent) and 1 (control) act. Other numbers, including the -1 of a bare
                // "C", do nothing and set no error, and the results of both calls are ignored.
                switch (command.ParaValueSelection)
                {
                    case 0:
                        Controller.Entity.Vent();
                        break;
                    case 1:
                        Controller.Entity.SetControl();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteError(GetType(), String.Format("SetControlerStatus: Param={0}, Exception={1}", command.ParaValueSelection, e.Message));
                ISusi.BeepError();
            }
        }

        private void SetScaleUnits(DpiCommand command)
        {
            // Selections 0 to 3 are stored as the literal command text. SetUnits later compares
            // that text with "S3", so "S03" is accepted here but does not enable unit changes.
            switch (command.ParaValueSelection)
            {
                case 0:
                    DpiStatus.Entity.Scale = command.ConstructStr;
                    break;
                case 1:
                    DpiStatus.Entity.Scale = command.ConstructStr;
                    break;
                case 2:
                    DpiStatus.Entity.Scale = command.ConstructStr;
                    break;
                case 3:
                    DpiStatus.Entity.Scale = command.ConstructStr;
                    break;
                default:
                    DpiCommandFactory.SetCommandError();
                    break;
            }
        }

        /// <summary>
        /// Indexed by the U selection minus one: "U1" picks the first entry and "U5" the fifth. The
        /// first argument is the Guid passed to PressureUnits.GetUnitByGuid. Several entries share
        /// Guid 1, so "U2", "U21", "U22" and "U23" all resolve to the same unit.
        /// </summary>
        private static PressureUnit[] PRESSURE_UNITS = new PressureUnit[]
        {
			new PressureUnit(0, "Pa", "PA", "Pa", 1000.0),
			new PressureUnit(1, "kPa", "KPA", "kPa", 1.0),
			new PressureUnit(2, "MPa", "MPA", "MPa", 0.001),
			new PressureUnit(5, "mbar", "MBAR", "mbar", 10.0),
			new PressureUnit(4, "bar", "BAR", "bar", 0.01),
			new PressureUnit(10, "kgf/cm2", "KGF", "kgf/cm2", 0.01019716213),
			new PressureUnit(101, "kgf/m2", "kgf/m2", "kgf/m2", 101.9716213),
			new PressureUnit(7, "mmHg@0°C", "HG", "mmHg @ 0°C", 7.500615758),
			new PressureUnit(102, "cmHg@0°C", "cmHg", "cmHg @ 0°C", 0.7500615758),
			new PressureUnit(103, "mHg@0°C", "mHg", "mHg @ 0°C", 0.007500615758),
			new PressureUnit(106, "mmH2O@20°C", "mmH2O@20C", "mmH2O @ 20°C", 102.155100782),
			new PressureUnit(107, "cmH2O@20°C", "cmH2O@20C", "cmH2O @ 20°C", 10.2155100782),
			new PressureUnit(108, "mH2O@20°C", "mH2O@20C", "mH2O @ 20°C", 0.102155100782),
			new PressureUnit(110, "torr", "torr", "torr", 7.50061682823),
			new PressureUnit(111, "atm", "atm", "atm", 0.0098692),
			new PressureUnit(3, "psi", "PSI", "psi", 0.1450377),
			new PressureUnit(112, "lb/ft2", "lb/ft2", "lb/ft2", 20.885434),
			new PressureUnit(6, "inHg@0°C", "INHG", "inHg @ 0°C", 0.295299833),
			new PressureUnit(8, "inH2O@4°C", "INH2O", "inH2O @ 4°C", 4.0146307597556),
			new PressureUnit(105, "mH2O@4°C", "mH2O@4C", "mH2O @ 4°C", 0.1019716213),
			new PressureUnit(1, "Special", "Special", "Special", 1.0),
			new PressureUnit(1, "H2O20", "inch of water", "Special", 1.0),
			new PressureUnit(1, "H2O20", "feet of water", "Special", 1.0),
			new PressureUnit(12, "hPa", "HPA", "hPa", 10.0)
        };

        private void SetUnits(DpiCommand command)
        {
            try
            {
                // Units change only while the recorded scale is "S3". In every other scale a "U"
                // command is ignored without error, and so is an out-of-range selection under
                // "S3".
                if (DpiStatus.Entity.Scale == "S3")
                {
                    int pressureUnitSel = command.ParaValueSelection;
                    // The upper bound is the table length, so the selection minus one is always a
                    // valid index; for example, "U24" reaches the last entry.
                    if (pressureUnitSel >= 1 && pressureUnitSel <= PRESSURE_UNITS.Length)
                    {
                        int kelat = PRESSURE_UNITS[pressureUnitSel - 1].Guid;
                        Controller.Entity.PressureUnit = PressureUnits.GetUnitByGuid(kelat);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteError(GetType(), String.Format("SetUnits: Param={0}, Exception={1}", command.ParaValueSelection, e.Message));
                ISusi.BeepError();
            }
        }

        private void Interrupt(DpiCommand command)
        {
            // Accepts 0 to 7 and keeps the whole text, e.g. "I4", for the status reply; a bare "I"
            // fails the lower bound.
            if (command.ParaValueSelection >= 0 & command.ParaValueSelection <= 7)
            {
                DpiStatus.Entity.InterruptCode = command.ConstructStr;
            }
            else
            {
                DpiCommandFactory.SetCommandError();
            }
        }

        private void SetDataSelect(DpiCommand command)
        {
            // Accepts 0 to 2 and keeps the text, e.g. "D1"; anything else, including a bare "D",
            // sets the "@01" error.
            if (command.ParaValueSelection >= 0 && command.ParaValueSelection <= 2)
            {
                DpiStatus.Entity.ValueSource = command.ConstructStr;
            }
            else
            {
                DpiCommandFactory.SetCommandError();
            }
        }
    }
}
