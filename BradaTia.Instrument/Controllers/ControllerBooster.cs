/*
 * Runs a pressure controller whose source is a booster supply. It narrows the base Controller's
 * setpoint and slew limits and adds a maintenance run before regulation starts. SetControl vents
 * when the target equals the vent value, starts LaunchMaintenanceBeforeFirstControlling on a new
 * thread and returns at once, or hands off to base.SetControl. The maintenance routines set
 * IsPreMaintenance while they run and check it in every wait loop; Vent clears it, so a vent
 * request ends a run at its next check. isFirstControl stays true until a maintenance run
 * completes.
 */
using System;
using System.IO.Ports;
using System.Threading;
using BradaTia.Advantech;
using BradaTia.OS;
using BradaTia.Protocols.Cppi;
using BradaTia.Pressure;
using BradaTia.Windows.Forms;
using BradaTia.Windows;

namespace BradaTia.Instrument.Controllers
{
    public class ControllerBooster:BradaTia.Instrument.Controllers.Controller
    { 
        public ControllerBooster(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
            
        }
        public override SourcePressureType SourcePressureType
        {
            get { return SourcePressureType.Supply; }
        }
        /// <summary>
        /// The lower bound comes from BoosterCapability in kPa, plus 100 kPa when the type is
        /// gauge, converted to PressureUnit and rounded to Decimals. A capability of 300 in gauge
        /// mode gives 400 kPa, which is 4.0 in bar.
        /// </summary>
        public override float SetpointLowerNoLimit
        {
            get 
            {
                float val = 0;
                float boosterCapability = this.BoosterCapability;
                if (this.PressureType == BradaTia.Pressure.PressureType.Gauge)
                {
                    boosterCapability += 100;
                }
                val = (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa(boosterCapability, this.PressureUnit);
                val = (float)Math.Round(val, Decimals);
                return val;
            }
        }
        /// <summary>
        /// The upper bound is 5 % above the upper range value of the external module when it is
        /// online, otherwise of the internal module, rounded to Decimals. An upper value of 1000
        /// gives 1050.
        /// </summary>
        public override float SetpointUpperNoLimit 
        {
            get 
            {
                float val = 0;
                if (this.ExternalModule.IsOnline)
                {
                    val = ExternalModule.Upper;
                }
                else
                {
                    val = InternalModule.Upper;
                }
                val = val * 1.05f;
                val = (float)Math.Round(val, Decimals);
                return val; 
            }
        }
        public override float SlewRateLower
        {
            get { return 0.1f; }
        }
        public override float SlewRateUpper
        {
            get { return 2000f; }
        }
        /// <summary>
        /// Re-expresses the target after a switch between gauge and absolute, using Atmosphere and
        /// clamping to SetpointLower and SetpointUpper. The rounded 100 kPa value w_atm is a
        /// special case without the clamp: a target of 0 becomes w_atm when the type is now gauge,
        /// and a target equal to w_atm becomes 0 otherwise.
        /// </summary>
        public override void ChangeTargetPressureWhenTypeChanged()
        {
            float w_atm = (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa(100, this.PressureUnit);
            w_atm = (float)Math.Round(w_atm, this.Decimals);
            if (PressureType == BradaTia.Pressure.PressureType.Gauge)
            {
                if (TargetPressure == 0)
                {
                    SetTargetPressure(w_atm);
                }
                else
                {
                    // The gauge branch adds Atmosphere and clamps. With Atmosphere 101.3 and
                    // limits 0 to 700, a target of 650 becomes 700.
                    float val = TargetPressure + Atmosphere;
                    if (val < SetpointLower) 
                        val = SetpointLower;
                    else if (val > SetpointUpper) 
                        val = SetpointUpper;
                    SetTargetPressure(val);
                }
            }
            else
            {
                if (TargetPressure == w_atm)
                {
                    SetTargetPressure(0);
                }
                else
                {
                    // The other branch subtracts Atmosphere and clamps the same way.
                    float val = TargetPressure - Atmosphere;
                    if (val < SetpointLower) 
                        val = SetpointLower;
                    else if (val > SetpointUpper) 
                        val = SetpointUpper;

                    SetTargetPressure(val);
                }
            }
        }
        /// <summary>
        /// While a maintenance run is in progress, the method returns true without acting; the
        /// assignment only rewrites the flag already set.
        /// </summary>
        public override bool SetControl()
        {
            if (IsPreMaintenance)
            {
                IsPreMaintenance = true;
                return true;
            }
            // val is the vent target: 100 kPa in the current unit, rounded, for gauge, and 0
            // otherwise. A target equal to it goes to VentMethod instead of regulating.
            float val = 0;

            if (PressureType == BradaTia.Pressure.PressureType.Gauge)
            {
                val = (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa(100, this.PressureUnit);
                val = (float)Math.Round(val, Decimals);
            }
            if (TargetPressure == val)
            {
                return VentMethod();
            }
            else
            {
                // The three cases below start the maintenance run on a separate, non-background
                // thread and return true before it finishes. They are the first control, a request
                // while venting, and a request while measuring below
                // MaintenancePressureValueLimit; the last two apply only when
                // MaintenanceBeforeControlEnable is set.
                if (isFirstControl)
                {
                    Thread thr = new Thread(new ThreadStart(LaunchMaintenanceBeforeFirstControlling));
                    thr.Start();
                    return true;
                }
                if ((MaintenanceBeforeControlEnable && Livedata.ActualStatus == Controllers.ControlStatus.Vent))
                {
                    Thread thr = new Thread(new ThreadStart(LaunchMaintenanceBeforeFirstControlling));
                    thr.Start();
                    return true;
                }
                if (MaintenanceBeforeControlEnable && Livedata.ActualStatus == Controllers.ControlStatus.Measure && Livedata.Pressure < MaintenancePressureValueLimit)
                {
                    Thread thr = new Thread(new ThreadStart(LaunchMaintenanceBeforeFirstControlling));
                    thr.Start();
                    return true;
                }
                return base.SetControl();
            }
        }
        /// <summary>
        /// Clearing IsPreMaintenance first makes any running maintenance loop stop at its next
        /// check. An active switch test is turned off with the command variant that matches
        /// IsV03Version.
        /// </summary>
        public override bool Vent()
        {
            IsPreMaintenance = false;
            if (this.SwitchTestState > 0)
            {
                if (IsV03Version)
                {
                    SetSwichTestModeAndParameters(0, 0, 0, 0, 0);
                }
                else
                {
                    SetSwitchTestMode(0, 0);
                }
            }
            byte address = this.Address;
            int gid = 0x0203;
            // Telegram 0x0203 with payload 0x01 is the same request the maintenance routines send
            // for their vent steps. Only a NoError response counts as success, and only then is a
            // non-gauge target reset to 0.
            CDatagram response = SendTelegram(new CTelegram(address, (ushort)gid, new byte[] { 0x01 }), 3);
            if (response.Response == CResponse.NoError)
            {
                if (PressureType != BradaTia.Pressure.PressureType.Gauge)
                {
                    SetTargetPressure(0);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// The steps are: vent and wait, enter maintenance, wait for Measure, optionally vent down
        /// further, then reapply the target and call base.SetControl. Each wait polls every 500 ms
        /// and checks IsPreMaintenance, so Vent cancels the run. After a cancel or failure
        /// isFirstControl stays true, and the next SetControl starts the whole run again.
        /// </summary>
        public void LaunchMaintenanceBeforeFirstControlling()
        {
            IsPreMaintenance = true;
            if (Livedata.ActualStatus != Controllers.ControlStatus.Vent)
            {
                //vent
                byte vent_address = this.Address;
                int vent_gid = 0x0203;
                SendTelegram(new CTelegram(vent_address, (ushort)vent_gid, new byte[] { 0x01 }), 3);
                DateTime ventbegintime = DateTime.Now;
                float w_atm = (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa(100, this.PressureUnit);
                // The loop waits until pressure falls to 100 kPa in the current unit, for at most
                // 60 s. A timeout moves on rather than failing.
                while (Pressure > w_atm && IsPreMaintenance)
                {
                    OSThread.Sleep(500);
                    TimeSpan ts = DateTime.Now - ventbegintime;
                    if (ts.TotalSeconds > 60)
                    {
                        break;
                    }
                }

            }
            if (!IsPreMaintenance)
            {
                return;
            }
            bool isMaintenanceSet = false;
            // Makes up to 10 SetMaintenance attempts one second apart, venting again before each
            // retry if the status has left Vent. A run that fails here therefore takes at least 10
            // s plus any vent waits.
            for (int i = 0; i < 10; i++)
            {
                if (SetMaintenance())
                {
                    isMaintenanceSet = true;
                    break;
                }
                OSThread.Sleep(1000);
                if (Livedata.ActualStatus != Controllers.ControlStatus.Vent)
                {
                    //vent
                    byte vent_address = this.Address;
                    int vent_gid = 0x0203;
                    SendTelegram(new CTelegram(vent_address, (ushort)vent_gid, new byte[] { 0x01 }), 3);
                    DateTime ventbegintime = DateTime.Now;
                    float w_atm = (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa(100, this.PressureUnit);
                    while (Pressure > w_atm && IsPreMaintenance)
                    {
                        OSThread.Sleep(500);
                        TimeSpan ts = DateTime.Now - ventbegintime;
                        if (ts.TotalSeconds > 60)
                        {
                            break;
                        }
                    }

                }
            }

                // On failure the routine sends telegram 0x01F4 with payload 0x00, beeps, clears
                // IsPreMaintenance and writes a fatal log entry; isFirstControl is left true.
                if (!isMaintenanceSet)
                {
                    //错误
                    byte sound_address = this.Address;
                    int sound_gid = 0x01F4;
                    SendTelegram(new CTelegram(sound_address, (ushort)sound_gid, new byte[] { 0x00 }), 3);
                    ISusi.BeepError();
                    IsPreMaintenance = false;
                    BradaTia.LogHelper.WriteFatal(this.GetType(), "Set Maintenance Failed.");
                }
                else
                {
                    DateTime begintime = DateTime.Now;
                    // Waits up to 300 s for the device to report Measure. On timeout it sends the
                    // same telegram and beep as a failed SetMaintenance and ends the run, without
                    // the log entry.
                    while (Livedata.ActualStatus != ControlStatus.Measure && IsPreMaintenance)
                    {
                        OSThread.Sleep(500);
                        TimeSpan ts = DateTime.Now - begintime;
                        if (ts.TotalSeconds > 300)
                        {
                            //错误
                            byte sound_address = this.Address;
                            int sound_gid = 0x01F4;
                            SendTelegram(new CTelegram(sound_address, (ushort)sound_gid, new byte[] { 0x00 }), 3);
                            ISusi.BeepError();
                            IsPreMaintenance = false;
                            return;
                        }
                    }
                    if (!IsPreMaintenance)
                    {
                        return;
                    }
                    // If more than half of (booster capability − 200) remains, the device vents
                    // down to (capability − 200) before regulating. This loop also watches
                    // IsPreMaintenance, so a cancel ends it early.
                    if (this.Pressure > BradaTia.Pressure.PressureUnits.ConvertFromKPa((this.BoosterCapability - 200) * 0.5, this.PressureUnit))
                    {
                        BradaTia.LogHelper.WriteFatal(this.GetType(), "End Maintenance   And Vent");

                        //vent
                        byte vent_address = this.Address;
                        int vent_gid = 0x0203;
                        SendTelegram(new CTelegram(vent_address, (ushort)vent_gid, new byte[] { 0x01 }), 3);
                        DateTime begintime1 = DateTime.Now;
                        while (Pressure > BradaTia.Pressure.PressureUnits.ConvertFromKPa(this.BoosterCapability - 200, this.PressureUnit) && IsPreMaintenance)
                        {
                            OSThread.Sleep(500);
                            TimeSpan ts = DateTime.Now - begintime1;
                            if (ts.TotalSeconds > 60)
                            {
                                break;
                            }
                        }
                    }
                    // A fixed 5 s pause comes before regulation, followed by one more cancel
                    // check.
                    OSThread.Sleep(5000);
                    if (!IsPreMaintenance)
                    {
                        return;
                    }
                    // The current target is sent again before base.SetControl, whose result is
                    // ignored. Only after this are both flags cleared, so later SetControl calls
                    // reach the base class unless a maintenance condition holds again.
                    SetTargetPressure(TargetPressure);
                    base.SetControl();
                    IsPreMaintenance = false;
                    isFirstControl = false;
                }
        }
        /// <summary>
        /// Set to false only at the end of a completed maintenance run, by either routine.
        /// </summary>
        private bool isFirstControl = true;
        /// <summary>
        /// Starts the maintenance sequence on a background thread for testing, unless
        /// _IsPreMaintenance shows a run already in progress. Unlike the first-control routine, it
        /// does not vent again between SetMaintenance attempts and skips the pressure-reduction
        /// vent and the 5 s pause. It ends by sending telegram 0x01F4 with payload 0x01 instead of
        /// calling base.SetControl.
        /// </summary>
        public void LaunchMaintenanceForTest()
        {
            if (_IsPreMaintenance)
            {
                return;
            }
            Thread thr = new Thread(() =>
            {
                IsPreMaintenance = true;
                if (Livedata.ActualStatus != Controllers.ControlStatus.Vent)
                {
                    //vent
                    byte vent_address = this.Address;
                    int vent_gid = 0x0203;
                    SendTelegram(new CTelegram(vent_address, (ushort)vent_gid, new byte[] { 0x01 }), 3);
                    DateTime ventbegintime = DateTime.Now;
                    float w_atm = (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa(100, this.PressureUnit);
                    while (Pressure > w_atm && IsPreMaintenance)
                    {
                        OSThread.Sleep(500);
                        TimeSpan ts = DateTime.Now - ventbegintime;
                        if (ts.TotalSeconds > 60)
                        {
                            break;
                        }
                    }

                }
                bool isMaintenanceSet = false;
                for (int i = 0; i < 10; i++)
                {
                    if (SetMaintenance())
                    {
                        isMaintenanceSet = true;
                        break;
                    }
                    OSThread.Sleep(1000);
                }

                if (!isMaintenanceSet)
                {
                    //错误
                    byte sound_address = this.Address;
                    int sound_gid = 0x01F4;
                    SendTelegram(new CTelegram(sound_address, (ushort)sound_gid, new byte[] { 0x00 }), 3);
                    ISusi.BeepError();
                    IsPreMaintenance = false;
                    BradaTia.LogHelper.WriteFatal(this.GetType(), "Set Maintenance Failed.");
                }
                else
                {
                    DateTime begintime = DateTime.Now;
                    while (Livedata.ActualStatus != ControlStatus.Measure && IsPreMaintenance)
                    {
                        OSThread.Sleep(500);
                        TimeSpan ts = DateTime.Now - begintime;
                        if (ts.TotalSeconds > 300)
                        {
                            //错误
                            byte sound_address = this.Address;
                            int sound_gid = 0x01F4;
                            SendTelegram(new CTelegram(sound_address, (ushort)sound_gid, new byte[] { 0x00 }), 3);
                            ISusi.BeepError();
                            IsPreMaintenance = false;
                            return;
                        }
                    }
                    if (!IsPreMaintenance)
                    {
                        return;
                    }
                    SetTargetPressure(TargetPressure);
                    byte address = this.Address;
                    int gid = 0x01F4;
                    SendTelegram(new CTelegram(address, (ushort)gid, new byte[] { 0x01 }), 3);
                    IsPreMaintenance = false;
                    isFirstControl = false;
                }
            });
            // As a background thread it does not keep the process alive at exit, unlike the thread
            // SetControl starts.
            thr.IsBackground = true;
            thr.Start();
        }
    }
}
