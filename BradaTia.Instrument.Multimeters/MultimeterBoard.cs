using System;
using System.Threading;
using BradaTia.BaseBus;
using BradaTia.Instrument.Ware;
using BradaTia.Protocols.Cppi;

namespace BradaTia.Instrument.Multimeters
{
    /// <summary>
    /// The electrical measuring board of the front-end chassis (FieldBus, CPPI address 3 on the
    /// internal bus COM1): measuring mode and reading, the 24 V loop supply, the loop routing
    /// (normal / HART / Profibus PA) and the fan. A background thread reads the value every
    /// PollingInterval ms while a mode is set and raises OnMeasuringValueChanged.
    /// </summary>
    public class Multimeter
    {
        /// <summary>
        /// The board's command codes; the version, serial-number and acknowledge codes are
        /// FieldBus's own.
        /// </summary>
        private enum Commands : ushort
        {
            SetMeasurement = 0x0201,
            GetMeasuringValue = 0x0202,
            SetMeasurement4Ch = 0x0203,
            GetMeasuringValue4Ch = 0x0204,
            Zero = 0x0205,
            Set24VStatus = 0x0206,
            SetBusConnectionMode = 0x0207,
            SetFanSpeed = 0x0208,
        }

        public enum DC24V : byte
        {
            On24V = 0,
            Off24V = 1,
            NoContral = 2,
            // The names other versions' callers use.
            ON = On24V,
            OFF = Off24V,
            Measure = NoContral,
        }

        public enum BusConnectMode : byte
        {
            Normal = 0,
            External = 1,
            Internal = 2,
            PA = 3,
        }

        private static Multimeter entity = null;
        private static readonly object creating = new object();

        public static Multimeter Entity
        {
            get
            {
                lock (creating)
                {
                    if (entity == null) entity = new Multimeter();
                    return entity;
                }
            }
        }

        public event OnMeasurementChangedEventHandler OnMeasurementChanged;
        public event OnMeasuringValueChangedEventHandler OnMeasuringValueChanged;
        public event OnMeasureValueOverrangedEventHandler OnMeasureValueOverranged;

        // Named with BaseBus: BradaTia.FieldBus is also a namespace (the HART stack).
        private readonly BaseBus.FieldBus bus = BaseBus.FieldBus.Entity;
        private MeasuringMission mission = new MeasuringMission(MeasuringMode.None);
        private float value = float.NaN;
        private bool isOverrange = false;
        private DC24V dc24VStatus = DC24V.NoContral;
        private BusConnectMode busConnectionMode = BusConnectMode.Normal;
        private bool enabled;

        private Multimeter()
        {
            IVersion version;
            enabled = bus.Open() && GetFirmwareVersion(out version);
            if (enabled)
            {
                Thread measuring = new Thread(OnMeasuring);
                measuring.IsBackground = true;
                measuring.Start();
            }
        }

        /// <summary>True when the board answered at start.</summary>
        public bool Enabled
        {
            get { return enabled; }
        }

        private int pollingInterval = 500;
        public int PollingInterval
        {
            get { return pollingInterval; }
            set { pollingInterval = value; }
        }

        /// <summary>
        /// Setting the mission only changes what is shown; SetMeasurement also switches the board.
        /// </summary>
        public MeasuringMission Mission
        {
            get { return mission; }
            set
            {
                mission = value;
                this.value = float.NaN;
                if (OnMeasurementChanged != null)
                    OnMeasurementChanged(this, mission);
            }
        }

        /// <summary>The last reading in the mission's digits, "------" before the first.</summary>
        public string PVText
        {
            get { return float.IsNaN(value) ? "------" : BradaTia.Text.Formatter.Format(value, mission.Digits, mission.Decimals); }
        }

        public DC24V DC24VStatus
        {
            get { return dc24VStatus; }
        }

        public BusConnectMode BusConnectionMode
        {
            get { return busConnectionMode; }
        }

        /// <summary>
        /// A command and its acknowledge, which no other user of the chassis may split.
        /// </summary>
        private CDatagram Exchange(Commands command, byte[] data)
        {
            lock (bus)
            {
                return bus.SendTelegram((ushort)command, data, 3);
            }
        }

        private bool Send(Commands command, params byte[] data)
        {
            return Exchange(command, data).Response == CResponse.OK;
        }

        public bool SetMeasurement(MeasuringMode mode)
        {
            if (!Send(Commands.SetMeasurement, (byte)mode)) return false;
            Mission = new MeasuringMission(mode);
            return true;
        }

        public bool SetMeasurement4Ch(MeasuringMode mode)
        {
            if (!Send(Commands.SetMeasurement4Ch, (byte)mode)) return false;
            Mission = new MeasuringMission(mode);
            return true;
        }

        /// <summary>Zeroes the reading of the current mode.</summary>
        public bool Zero()
        {
            return Send(Commands.Zero, (byte)mission.Mode);
        }

        public bool Set24VStatus(DC24V status)
        {
            if (!Send(Commands.Set24VStatus, (byte)status)) return false;
            dc24VStatus = status;
            return true;
        }

        public bool SetBusConnectionMode(BusConnectMode mode)
        {
            if (!Send(Commands.SetBusConnectionMode, (byte)mode)) return false;
            busConnectionMode = mode;
            return true;
        }

        public void SetFanSpeed(int percent)
        {
            Send(Commands.SetFanSpeed, (byte)percent);
        }

        public bool GetFirmwareVersion(out IVersion v)
        {
            lock (bus)
            {
                return bus.GetFirmwareVersion(out v);
            }
        }

        public bool GetHardwareVersion(out IVersion v)
        {
            lock (bus)
            {
                return bus.GetHardwareVersion(out v);
            }
        }

        public bool GetSerialNumber(out string sn)
        {
            lock (bus)
            {
                return bus.GetSerialNumber(out sn);
            }
        }

        /// <summary>The reading of the current mode.</summary>
        public bool GetMeasuringValue(out float reading)
        {
            reading = float.NaN;
            CDatagram dg = Exchange(Commands.GetMeasuringValue, null);
            if (dg.Response != CResponse.OK || dg.DataLength < 4) return false;
            reading = DataConverter.ToSingle(dg.Block, 0);
            return true;
        }

        /// <summary>The four loop currents of the four-channel board.</summary>
        public bool GetMeasuringValue4Ch(out float[] values)
        {
            values = new float[4];
            CDatagram dg = Exchange(Commands.GetMeasuringValue4Ch, null);
            if (dg.Response != CResponse.OK || dg.DataLength < 16) return false;
            for (int i = 0; i < 4; i++)
                values[i] = DataConverter.ToSingle(dg.Block, i * 4);
            return true;
        }

        /// <summary>
        /// Reads the value while a mode is set; a reading outside the mission's alarm limits is
        /// over range, and OnMeasureValueOverranged tells each change of that state.
        /// </summary>
        private void OnMeasuring()
        {
            while (true)
            {
                Thread.Sleep(pollingInterval);
                try
                {
                    float reading;
                    if (mission.Mode == MeasuringMode.None || !GetMeasuringValue(out reading))
                        continue;

                    value = reading;
                    if (OnMeasuringValueChanged != null)
                        OnMeasuringValueChanged(this, reading);

                    bool overrange = reading < mission.AlarmLower || reading > mission.AlarmUpper;
                    if (overrange != isOverrange)
                    {
                        isOverrange = overrange;
                        if (OnMeasureValueOverranged != null)
                            OnMeasureValueOverranged(this, overrange);
                    }
                }
                catch (Exception e)
                {
                    // The one meter of the process reads on: a subscriber that throws (e.g. the
                    // Invoke of a screen Mono has closed and taken the window of) is only logged.
                    LogHelper.WriteError(typeof(Multimeter), e.ToString());
                }
            }
        }
    }
}
