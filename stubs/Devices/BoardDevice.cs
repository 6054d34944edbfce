// Stand-in for the front-end chassis on the internal bus COM1 (CPPI address 3, FieldBus): the
// electrical measuring board of BradaTia.Instrument.Multimeters.Multimeter, with the loop supply,
// the loop routing and the fan. It answers from its own state.
using System;
using System.Text;
using BradaTia;
using BradaTia.Instrument.Multimeters;

namespace Devices
{
    /// <summary>
    /// Every command is answered at once, and its result again on the acknowledge query 0x0A04,
    /// under the command's code (FieldBus reads the result from that second reply). The readings
    /// follow the selected mode: the loop current (LoopCurrent, which a test may set, or while the
    /// loop is routed to it the HART transmitter's output), a voltage,
    /// a millivolt signal and a switch; a zero subtracts the present reading of the mode.
    /// </summary>
    public class BoardDevice : CppiDevice
    {
        public const ushort Acknowledge = 0x0A04;

        public float LoopCurrent = 12f;
        public float Voltage = 24.1f;
        public float Millivolts = 18.5f;
        public bool SwitchClosed = false;
        public HartDevice Transmitter = new HartDevice();

        private readonly float[] zero = new float[9];
        private MeasuringMode mode = MeasuringMode.None;
        private string serial = "FBM260001";
        public byte Supply24V { get; private set; } = (byte)Multimeter.DC24V.NoContral;
        public byte BusMode { get; private set; } = (byte)Multimeter.BusConnectMode.Normal;
        public byte FanSpeed { get; private set; }

        private ushort lastCode;
        private byte[] lastResult;

        /// <summary>
        /// The Profibus PA module with its device (PaDevice.cs), which answers its own polls.
        /// </summary>
        public readonly PaModule Pa = new PaModule();

        /// <summary>
        /// The loop routed to the HART transmitter (bus mode External or Internal): the meter
        /// then reads the current it puts out.
        /// </summary>
        private bool TransmitterOnLoop
        {
            get { return BusMode == (byte)Multimeter.BusConnectMode.External || BusMode == (byte)Multimeter.BusConnectMode.Internal; }
        }

        private float Reading(MeasuringMode m)
        {
            switch (m)
            {
                case MeasuringMode.mA: return (TransmitterOnLoop ? Transmitter.LoopOutput : LoopCurrent) - zero[(int)m];
                case MeasuringMode.V: return Voltage - zero[(int)m];
                case MeasuringMode.mV: return Millivolts - zero[(int)m];
                case MeasuringMode.Switch: return SwitchClosed ? 1f : 0f;
                default: return float.NaN;
            }
        }

        protected override ushort ReplyCode(ushort code)
        {
            return code == Acknowledge ? lastCode : code;
        }

        public override byte[] Answer(ushort code, byte[] data)
        {
            if (code == Acknowledge)
                return Pa.Polled ? Pa.Poll(out lastCode) : lastResult;
            if (Pa.Take(code, data))
                return null;
            lastCode = code;
            lastResult = Result(code, data);
            return null;
        }

        private byte[] Result(ushort code, byte[] data)
        {
            switch (code)
            {
                case 4:
                    return Encoding.ASCII.GetBytes(serial);
                case 5:
                    serial = Encoding.ASCII.GetString(data);
                    return null;
                case 6:
                    return Encoding.ASCII.GetBytes("FBM V01.04.02.00");
                case 8:
                    return Encoding.ASCII.GetBytes("FBM V01.00.00.00");
                case 0x0201:
                case 0x0203:
                    MeasuringMode m = (MeasuringMode)data[0];
                    if (m != MeasuringMode.mA && m != MeasuringMode.V && m != MeasuringMode.mV && m != MeasuringMode.Switch && m != MeasuringMode.HART)
                        throw new Refused(BadPayload);
                    mode = m;
                    return null;
                case 0x0202:
                    return DataConverter.GetBytes(Reading(mode == MeasuringMode.HART ? MeasuringMode.mA : mode));
                case 0x0204:
                    byte[] values = new byte[16];
                    DataConverter.GetBytes(Reading(MeasuringMode.mA)).CopyTo(values, 0);
                    return values;
                case 0x0205:
                    MeasuringMode zeroed = (MeasuringMode)data[0];
                    zero[(int)zeroed] += Reading(zeroed);
                    return null;
                case 0x0206:
                    Supply24V = data[0];
                    return null;
                case 0x0207:
                    BusMode = data[0];
                    return null;
                case 0x0208:
                    FanSpeed = data[0];
                    return null;
                case 0x0301:
                    return Transmitter.Answer(data);
                default:
                    throw new Refused(UnknownCommand);
            }
        }
    }
}
