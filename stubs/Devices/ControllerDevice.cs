// Stand-in for the pressure controller on COM4, a supply-driven MPC-SPMM with a 0..2 MPa gauge
// internal module, a supply module and a barometer: it answers the CPPI commands of
// BradaTia.Instrument.Controllers.Controller (codes in IControllerInitializes) from its own state.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using BradaTia;
using BradaTia.Instrument.Controllers;
using BradaTia.Pressure;

namespace Devices
{
    /// <summary>
    /// The output pressure is kept as true gauge kPa. While controlling it moves toward the set
    /// point at the slew rate and is stable after a second within the stability band; while
    /// venting it moves to zero; measuring holds it (less the set leak). Readings are the true
    /// pressure less the module zero and the controller zero, plus the barometer reading when the
    /// pressure type is absolute.
    /// </summary>
    public class ControllerDevice : CppiDevice
    {
        /// <summary>
        /// Error numbers of refused commands, after CppiDevice's 1 and 2.
        /// </summary>
        public const ushort OutOfRange = 3;
        public const ushort ModuleOffline = 4;

        private const double MaxRate = 1000.0;   // kPa/s, slew type Max
        // Venting, the flow falls with the pressure (VentDecay per second) down to a floor of
        // VentRate, so a vent from 1 MPa passes the last 100 kPa in about a second.
        private const double VentDecay = 3.0;
        private const double VentRate = 20.0;    // kPa/s
        private const double Atmosphere = 101.325;
        private const double Supply = 2600.0;

        /// <summary>
        /// One pressure module behind the controller: range in its own unit (a controller unit
        /// code, see ControllerPressureUnitsMap) and its zero offset in kPa.
        /// </summary>
        private class Module
        {
            public string Firmware;
            public string Serial;
            public float LRV;
            public float URV;
            public byte Unit;
            public PressureType Type;
            public double Zero;

            public Module(string firmware, string serial, float lrv, float urv, byte unit, PressureType type)
            {
                Firmware = firmware;
                Serial = serial;
                LRV = lrv;
                URV = urv;
                Unit = unit;
                Type = type;
            }

            public double ToKPa(float value)
            {
                return PressureUnits.ConverttoKPa(value, PressureUnits.GetUnitByGuid(ControllerPressureUnitsMap.GetSystemPressureUnitId(Unit)));
            }
        }

        /// <summary>
        /// By module address (IModules): 1 internal, 2 external, 3 supply, 4 vacuum supply, 5
        /// barometer. Null is a module that is not connected.
        /// </summary>
        private readonly Module[] modules = new Module[]
        {
            null,
            new Module("CDP2000G-V2.15", "M260101", 0f, 2f, 1, PressureType.Gauge),
            null,
            new Module("CDP3500G-V2.15", "M260102", 0f, 3.5f, 1, PressureType.Gauge),
            null,
            new Module("CDP120A-V2.15", "M260103", 80f, 120f, 0, PressureType.Absolute),
        };

        /// <summary>
        /// The live-data online bit of each module address.
        /// </summary>
        private static readonly byte[] OnlineBits = new byte[] { 0, 0x01, 0x02, 0x04, 0x08, 0x40 };

        /// <summary>
        /// Closing points of the four switch channels in gauge kPa; each opens again 10 kPa lower.
        /// </summary>
        private static readonly double[] SwitchPoints = new double[] { 1000, 500, 1500, 1800 };
        private const double SwitchHysteresis = 10;

        private readonly string firmware;
        private readonly string hardware;
        private string serial = "SPMM260001";
        private readonly string switchTestVersion = "SWT V01.02";

        private readonly Stopwatch clock = Stopwatch.StartNew();
        private double time = 0;

        private double gauge = 0;
        private double target = 0;
        private ControlStatus status = ControlStatus.Vent;
        private bool stable = true;
        private double inBandSince = double.NegativeInfinity;
        private const double SettleTime = 1.0;  // s within the band before it reports stable
        private double controllerZero = 0;

        private PressureType pressureType = PressureType.Gauge;
        private float slewRate = 100f;
        private SlewType slewType = SlewType.Max;
        private float stability = 0.005f;

        private int jog = 0;
        private double jogRate = 0;
        private double jogLimit = 0;

        private byte workMode = 0;
        private byte verifyMode = 0;
        private byte hiLoConnect = 0;
        private bool manualModule = false;
        private byte selectedModule = 0;
        private byte switchChannelType = 0;
        private readonly bool[] switchClosed = new bool[4];
        private readonly double[] switchAt = new double[4];
        private readonly byte[] outputs = new byte[4];

        /// <summary>
        /// The safety valve on the output side; its opening pressure may be set (SafetyValve.cs).
        /// </summary>
        public readonly SafetyValve SafetyValve = new SafetyValve();
        /// The leak of the pressure system in kPa/s: while measuring (holding) the pressure falls
        /// at this rate, down to zero.
        /// </summary>
        public double Leak { get; set; }

        public ControllerDevice() : this("SPMM", PressureType.Gauge)
        {
        }

        /// <summary>
        /// Another model of the family (e.g. "SPBP", the category with the Box verify mode), with
        /// the internal 0..2 MPa module gauge or absolute, and with or without an external 0..700
        /// kPa gauge module on the same output.
        /// </summary>
        public ControllerDevice(string category, PressureType internalType, bool external = false)
        {
            firmware = "MPC-" + category + " V02.05.08.04";
            hardware = "MPC-" + category + " V01.03.00.00";
            modules[1].Type = internalType;
            if (external)
                modules[2] = new Module("CDP700G-V2.15", "M260104", 0f, 700f, 0, PressureType.Gauge);
        }

        public override byte[] Answer(ushort code, byte[] data)
        {
            Advance();
            switch ((IControllerInitializes)code)
            {
                case IControllerInitializes.GetFirmwareVersion:
                    return Encoding.ASCII.GetBytes(firmware);
                case IControllerInitializes.GetHardwareVersion:
                    return Encoding.ASCII.GetBytes(hardware);
                case IControllerInitializes.GetSerialNumber:
                    return Encoding.ASCII.GetBytes(serial);
                case IControllerInitializes.SetSerialNumber:
                    serial = Encoding.ASCII.GetString(data);
                    return null;
                case IControllerInitializes.GetSwitchTestVersion:
                    return Encoding.ASCII.GetBytes(switchTestVersion);
                case IControllerInitializes.GetLiveData:
                    return LiveData();
                case IControllerInitializes.GetTargetPressure:
                    return DataConverter.GetBytes((float)FromGauge(target));
                case IControllerInitializes.SetTargetPressure:
                    target = Setpoint(DataConverter.ToSingle(data, 0));
                    return null;
                case IControllerInitializes.GetMode:
                    return new byte[] { workMode };
                case IControllerInitializes.SetMode:
                    workMode = data[0];
                    return null;
                case IControllerInitializes.SetStatus:
                    status = (ControlStatus)data[0];
                    jog = 0;
                    return null;
                case IControllerInitializes.SetVent:
                    // 1 opens the vent valve; 0 closes it and leaves the pressure measured.
                    if (data[0] == 1)
                        status = ControlStatus.Vent;
                    else if (status == ControlStatus.Vent)
                        status = ControlStatus.Measure;
                    jog = 0;
                    return null;
                case IControllerInitializes.SetJog:
                    Jog(data);
                    return null;
                case IControllerInitializes.ControllerZero:
                    // 1 zeroes the controller reading where it stands; 0 undoes the zero.
                    controllerZero = data[0] == 1 ? controllerZero + Reading() : 0;
                    return null;
                case IControllerInitializes.GetAbsoluteZerioDelt:
                    return DataConverter.GetBytes((float)controllerZero);
                case IControllerInitializes.SetClearException:
                    // No fault arises in the stand-in, so there is nothing latched to clear.
                    return null;
                case IControllerInitializes.GetControllingModule:
                    return new byte[] { (byte)((manualModule ? 1 : 0) | selectedModule << 1) };
                case IControllerInitializes.SetControllingModule:
                    // Payload: 0 auto or 1 manual, then the module index (0 internal, 1 external).
                    if (data[0] == 1 && modules[data[1] + 1] == null)
                        throw new Refused(ModuleOffline);
                    manualModule = data[0] == 1;
                    selectedModule = manualModule ? data[1] : (byte)0;
                    return null;
                case IControllerInitializes.SetControlParameters:
                    // ControlParameters.Telegram: slew rate, auto-vent pressure, auto zero, pressure
                    // type, stability (% of span), slew type, gas limit, volume.
                    slewRate = DataConverter.ToSingle(data, 0);
                    pressureType = (PressureType)data[9];
                    stability = DataConverter.ToSingle(data, 10);
                    slewType = (SlewType)data[14];
                    return null;
                case IControllerInitializes.SetVerifyMode:
                    verifyMode = data[0];
                    return null;
                case IControllerInitializes.SetDiffPressHiLoConnectStatus:
                    hiLoConnect = data[0];
                    return null;
                case IControllerInitializes.GetBaroSensorValue:
                    // Calibrated atmosphere, temperature in degrees Celsius, and the sensor's own reading.
                    List<byte> baro = new List<byte>();
                    baro.AddRange(DataConverter.GetBytes((float)ModuleReading(5)));
                    baro.AddRange(DataConverter.GetBytes(23.0f));
                    baro.AddRange(DataConverter.GetBytes((float)Atmosphere));
                    return baro.ToArray();
                case IControllerInitializes.GetDoStatus:
                    return new byte[] { outputs[data[0]] };
                case IControllerInitializes.SetDoEnergized:
                    // 1 energizes, 0 de-energizes, 2 hands the output to the controller's drive.
                    outputs[data[1]] = data[0];
                    return null;
                case IControllerInitializes.SetSwitchChannelType:
                    switchChannelType = data[0];
                    return null;
                case IControllerInitializes.Get4ChSwitchValue:
                    List<byte> channels = new List<byte>();
                    channels.Add(SwitchBits());
                    for (int i = 0; i < switchAt.Length; i++)
                        channels.AddRange(DataConverter.GetBytes((float)FromGauge(switchAt[i])));
                    return channels.ToArray();
                case IControllerInitializes.FirwareModuleCommand:
                    return Encoding.ASCII.GetBytes(ModuleCommand(data));
            }
            // The range reads of the modules: IPressureModule codes are 0x0100 plus the address.
            if ((code & 0xFF00) == 0x0100)
            {
                Module module = Online(code & 0xFF);
                List<byte> range = new List<byte>();
                range.AddRange(DataConverter.GetBytes(module.LRV));
                range.AddRange(DataConverter.GetBytes(module.URV));
                range.Add(module.Unit);
                range.Add((byte)module.Type);
                return range.ToArray();
            }
            throw new Refused(UnknownCommand);
        }

        /// <summary>
        /// The block LiveData.TryParse reads: floats at 0 (pressure), 4 (supply), 8 (vacuum
        /// supply), then status, stable, exception and zero-point bytes at 12..15, the online bits
        /// at 16 (top bit: controlling module), internal float at 17, booster byte at 21, switch
        /// pressure at 22 and state at 26, atmosphere at 27, external at 31, range index at 35.
        /// </summary>
        private byte[] LiveData()
        {
            byte online = 0;
            for (int i = 1; i < modules.Length; i++)
                if (modules[i] != null)
                    online |= OnlineBits[i];
            if (manualModule && selectedModule == 1)
                online |= 0x80;

            List<byte> block = new List<byte>();
            block.AddRange(DataConverter.GetBytes((float)FromGauge(Reading())));
            block.AddRange(DataConverter.GetBytes((float)ModuleReading(3)));
            block.AddRange(DataConverter.GetBytes(0f));
            block.Add((byte)status);
            block.Add(stable ? (byte)1 : (byte)0);
            block.Add((byte)IException.None);
            block.Add(0);
            block.Add(online);
            block.AddRange(DataConverter.GetBytes((float)ModuleReading(1)));
            block.Add(0);
            block.AddRange(DataConverter.GetBytes((float)FromGauge(switchAt[0])));
            block.Add(switchChannelType == 0 ? (byte)(switchClosed[0] ? 1 : 0) : SwitchBits());
            block.AddRange(DataConverter.GetBytes((float)ModuleReading(5)));
            block.AddRange(DataConverter.GetBytes(modules[2] == null ? 0f : (float)FromGauge(ModuleReading(2))));
            block.Add(0);
            return block.ToArray();
        }

        /// <summary>
        /// Moves the pressure on by the time passed since the last command.
        /// </summary>
        private void Advance()
        {
            double dt = clock.Elapsed.TotalSeconds - time;
            time += dt;

            if (jog > 0)
                target = Math.Min(target + jogRate * dt, jogLimit);
            else if (jog < 0)
                target = Math.Max(target - jogRate * dt, jogLimit);

            if (status == ControlStatus.Measure)
                gauge = Math.Max(0, gauge - Leak * dt);

            // The controller controls its own reading, so the true pressure it aims at carries the
            // module and controller zeros.
            double goal = gauge;
            if (status == ControlStatus.Control)
                goal = target + modules[1].Zero + controllerZero;
            else if (status == ControlStatus.Vent)
                goal = 0;
            double step = status == ControlStatus.Vent ? (Math.Abs(gauge) + VentRate / VentDecay) * (1 - Math.Exp(-VentDecay * dt))
                : (slewType == SlewType.Max ? MaxRate : slewRate) * dt;
            gauge += Math.Max(-step, Math.Min(step, goal - gauge));
            gauge = SafetyValve.Output(gauge, dt);
            if (Math.Abs(goal - gauge) > stability / 100.0 * Span())
                inBandSince = double.PositiveInfinity;
            else if (double.IsPositiveInfinity(inBandSince))
                inBandSince = time;
            stable = time - inBandSince >= SettleTime;

            // A switch changes exactly at its point, so that is the pressure it reports.
            double reading = Reading();
            for (int i = 0; i < SwitchPoints.Length; i++)
            {
                if (!switchClosed[i] && reading >= SwitchPoints[i])
                {
                    switchClosed[i] = true;
                    switchAt[i] = SwitchPoints[i];
                }
                else if (switchClosed[i] && reading <= SwitchPoints[i] - SwitchHysteresis)
                {
                    switchClosed[i] = false;
                    switchAt[i] = SwitchPoints[i] - SwitchHysteresis;
                }
            }
        }

        /// <summary>
        /// Jog payload (Jog.Telegram): run (1) or stop (0), up (0) or down (1), rate and upper
        /// limit in kPa. A rate of 0 jogs at the slew rate; down runs to the bottom of the range.
        /// </summary>
        private void Jog(byte[] data)
        {
            float rate = DataConverter.ToSingle(data, 2);
            float limit = DataConverter.ToSingle(data, 6);
            if (data[0] == 0)
            {
                jog = 0;
                target = Reading();
                return;
            }
            jog = data[1] == 0 ? 1 : -1;
            jogRate = rate > 0 ? rate : slewRate;
            jogLimit = jog > 0 ? ToGauge(limit) : Lowest();
            status = ControlStatus.Control;
        }

        /// <summary>
        /// A set point in kPa of the current pressure type, as gauge; refused outside the internal
        /// module's range widened by 5 % of its span at each end.
        /// </summary>
        private double Setpoint(float value)
        {
            double g = ToGauge(value);
            if (g < Lowest() || g > modules[1].ToKPa(modules[1].URV) + 0.05 * Span())
                throw new Refused(OutOfRange);
            return g;
        }

        private double Lowest()
        {
            return modules[1].ToKPa(modules[1].LRV) - 0.05 * Span();
        }

        private double Span()
        {
            return modules[1].ToKPa(modules[1].URV) - modules[1].ToKPa(modules[1].LRV);
        }

        /// <summary>
        /// The controller's reading in gauge kPa.
        /// </summary>
        private double Reading()
        {
            return ModuleReading(1) - (modules[1].Type == PressureType.Absolute ? Atmosphere : 0) - controllerZero;
        }

        /// <summary>
        /// A module's reading in kPa of its own type; the internal and external modules read the
        /// output pressure.
        /// </summary>
        private double ModuleReading(int address)
        {
            double raw = address <= 2 ? gauge + (modules[address].Type == PressureType.Absolute ? Atmosphere : 0) : address == 3 ? Supply : Atmosphere;
            return raw - modules[address].Zero;
        }

        private double FromGauge(double value)
        {
            return pressureType == PressureType.Absolute ? value + ModuleReading(5) : value;
        }

        private double ToGauge(double value)
        {
            return pressureType == PressureType.Absolute ? value - ModuleReading(5) : value;
        }

        private byte SwitchBits()
        {
            byte bits = 0;
            for (int i = 0; i < switchClosed.Length; i++)
                if (switchClosed[i])
                    bits |= (byte)(1 << i);
            return bits;
        }

        private Module Online(int address)
        {
            if (address < 1 || address >= modules.Length || modules[address] == null)
                throw new Refused(ModuleOffline);
            return modules[address];
        }

        /// <summary>
        /// Module text command (Controller.FwModuleCommand): the address byte, ':' and text such
        /// as "R:OVER". Replies are "address:F:NAME:value" to reads and "address:F:NAME:OK" to
        /// writes, as PressureModule parses them; a command the module does not know gets
        /// "address:E:NAME".
        /// </summary>
        private string ModuleCommand(byte[] data)
        {
            Module module = Online(data[0]);
            string[] parts = Encoding.ASCII.GetString(data, 2, data.Length - 2).Split(':');
            string name = parts[0] + ":" + parts[1];
            string reply = string.Format("{0}:F:{1}:", data[0], parts[1]);
            switch (name)
            {
                case "R:OVER":
                    return reply + module.Firmware;
                case "R:OTYPE":
                case "R:OCODE":
                    return reply + module.Serial;
                case "R:MRANEN":
                    return reply + "0";
                case "R:OMRSUM":
                    return reply + "1";
                case "R:ORAN":
                    string unit = PressureUnits.GetUnitByGuid(ControllerPressureUnitsMap.GetSystemPressureUnitId(module.Unit)).Name;
                    return string.Format(CultureInfo.InvariantCulture, "{0}{1}{3}:{2}{3}:{4}:3", reply, module.LRV, module.URV, unit, (int)module.Type);
                case "W:OZERO":
                    module.Zero += ModuleReading(data[0]);
                    return reply + "OK";
                case "W:ABSZ":
                    // The module is set to read the given kPa where it stands.
                    module.Zero += ModuleReading(data[0]) - double.Parse(parts[2], CultureInfo.InvariantCulture);
                    return reply + "OK";
                case "W:MZERO":
                    module.Zero = 0;
                    return reply + "OK";
            }
            return string.Format("{0}:E:{1}", data[0], parts[1]);
        }
    }
}
