// Stand-in for the Profibus PA module of the front-end chassis (behind the board stand-in on the
// internal bus COM1, BoardDevice.cs) and the one PA pressure transmitter on its segment: it
// answers the commands of BradaTia.FieldBus.Profibus (PADatalink) from the device's state.
using System;
using System.Collections.Generic;
using System.Text;
using BradaTia;
using BradaTia.FieldBus.Profibus.Common;

namespace Devices
{
    /// <summary>
    /// The PA module takes the PA commands, 0x0A00 (address list [01, lo, hi], configure
    /// [02, addr]), 0x0A01 (connect [addr]), 0x0A0B (read), 0x0A0C (write) and 0x0A0D (station
    /// address of the connected slave), and answers the 0x0A04 polls that follow: busy [01] for
    /// BusyPolls polls, then the result under the command's code, or a refusal (the code with
    /// its top bit, the big-endian error word); [00] once no command is running.
    /// </summary>
    public class PaModule
    {
        /// <summary>
        /// Error words: bus board (source 1, class App) and DPV1 (source 0x80, class Access).
        /// </summary>
        public const uint SlaveNotFound = 0x0001020A;
        public const uint NoConfig = 0x00010205;
        public const uint InvalidParameter = 0x00010207;
        public const uint InvalidIndex = 0x0080B000;
        public const uint WriteLengthError = 0x0080B100;
        public const uint AccessDenied = 0x0080B600;
        public const uint InvalidRange = 0x0080B700;

        public readonly PaDevice Device = new PaDevice();
        public int BusyPolls = 1;

        /// <summary>
        /// Whether the last command was the module's, so that the polls are its own.
        /// </summary>
        public bool Polled { get; private set; }

        private ushort code;
        private byte[] request;
        private int busy;
        private PaDevice connected;

        /// <summary>
        /// Takes a PA command; false for a command of another board.
        /// </summary>
        public bool Take(ushort code, byte[] data)
        {
            Polled = code == 0x0A00 || code == 0x0A01 || (code >= 0x0A0B && code <= 0x0A0D);
            if (Polled)
            {
                this.code = code;
                request = data;
                busy = BusyPolls;
            }
            return Polled;
        }

        public byte[] Poll(out ushort replyCode)
        {
            replyCode = BoardDevice.Acknowledge;
            if (request == null)
                return new byte[] { 0x00 };
            if (busy-- > 0)
                return new byte[] { 0x01 };

            byte[] data = request;
            request = null;
            replyCode = code;
            try
            {
                return Result(code, data);
            }
            catch (PaRefused refused)
            {
                replyCode |= 0x8000;
                return IBitConverter.GetBytes((int)refused.Error, false);
            }
        }

        private PaDevice At(byte address)
        {
            if (Device.Address != address)
                throw new PaRefused(SlaveNotFound);
            return Device;
        }

        private byte[] Result(ushort code, byte[] data)
        {
            switch (code)
            {
                case 0x0A00:
                    if (data[0] == 0x02)
                        return At(data[1]).Configuration();
                    byte lo = data.Length == 3 ? data[1] : (byte)1;
                    byte hi = data.Length == 3 ? data[2] : (byte)126;
                    if (Device.Address < lo || Device.Address > hi)
                        throw new PaRefused(SlaveNotFound);
                    return new byte[] { 0x01, Device.Address };
                case 0x0A01:
                    connected = At(data[0]);
                    return new byte[] { data[0] };
                case 0x0A0D:
                    if (data[0] > 126)
                        throw new PaRefused(InvalidParameter);
                    Connected().Address = data[0];
                    return new byte[] { data[0] };
                case 0x0A0B:
                    byte[] value = Connected().Read(data);
                    byte[] reply = new byte[4 + value.Length];
                    Array.Copy(data, reply, 4);
                    value.CopyTo(reply, 4);
                    return reply;
                default:
                    Connected().Write(data);
                    byte[] echo = new byte[4];
                    Array.Copy(data, echo, 4);
                    return echo;
            }
        }

        private PaDevice Connected()
        {
            if (connected == null)
                throw new PaRefused(NoConfig);
            return At(connected.Address);
        }
    }

    /// <summary>
    /// A PA pressure transmitter (ident 0x1234, Devices\PA\1234.xml) with its parameters as state,
    /// addressed [01, block type, block number, index]. The primary value is the applied Pressure
    /// (kPa, which a test may set) through the trim, in the unit of PV_UNIT; writing the lower or
    /// upper calibration point trims the value read now to the one written, writing the trim reset
    /// undoes the trim. The sensor limits are 0 and 2000 kPa.
    /// </summary>
    public class PaDevice
    {
        public const ushort IdentNumber = 0x1234;
        public const ushort ManufacturerId = 0x25;
        public const string DeviceId = "PAPT-100";

        public byte Address = 126;
        public double Pressure = 250;

        // The trim: the line through the lower point (lowRaw kPa applied reads lowValue kPa) with
        // the gain that the upper point set.
        private double gain = 1, lowRaw = 0, lowValue = 0;

        private class Slot
        {
            public byte[] Value;
            public bool Writable;
        }

        private readonly Dictionary<int, Slot> slots = new Dictionary<int, Slot>();

        private static int Key(byte blockType, byte index)
        {
            return blockType << 8 | index;
        }

        private const int TagDesc = 1 << 8 | 3, CalPointHi = 3 << 8 | 11, CalPointLo = 3 << 8 | 12,
            PrimaryValue = 3 << 8 | 19, PrimaryValueUnit = 3 << 8 | 20, TrimReset = 3 << 8 | 22;

        public PaDevice()
        {
            Add(TagDesc, true, Encoding.ASCII.GetBytes("PT-PA-01".PadRight(32)));
            Add(Key(1, 10), false, IBitConverter.GetBytes(ManufacturerId, false));
            Add(Key(1, 11), false, Encoding.ASCII.GetBytes(DeviceId.PadRight(16, '\0')));
            // Block object of the pressure transducer block: parent class 1, class 2.
            byte[] block = new byte[20];
            block[1] = 3;
            block[2] = 1;
            block[3] = 2;
            Add(Key(3, 0), false, block);
            Add(Key(3, 9), false, DataConverter.GetBytes(2000f));
            Add(Key(3, 10), false, DataConverter.GetBytes(0f));
            Add(CalPointHi, true, new byte[4]);
            Add(CalPointLo, true, new byte[4]);
            Add(PrimaryValue, false, new byte[4]);
            Add(PrimaryValueUnit, true, IBitConverter.GetBytes((ushort)1133, false));
            // The input scale: upper and lower value.
            Add(Key(3, 21), true, new byte[8]);
            Add(TrimReset, true, new byte[1]);
        }

        private void Add(int key, bool writable, byte[] value)
        {
            slots[key] = new Slot { Value = value, Writable = writable };
        }

        /// <summary>
        /// The primary value in kPa, after the trim.
        /// </summary>
        private double Trimmed()
        {
            return lowValue + gain * (Pressure - lowRaw);
        }

        private double Factor()
        {
            return PAPressureUnit.GetUnitById(IBitConverter.ToUInt16(slots[PrimaryValueUnit].Value, 0, false)).Factor;
        }

        public byte[] Configuration()
        {
            byte[] reply = new byte[22];
            reply[0] = 0x02;
            reply[1] = Address;
            IBitConverter.GetBytes(IdentNumber, false).CopyTo(reply, 2);
            IBitConverter.GetBytes(ManufacturerId, false).CopyTo(reply, 4);
            Encoding.ASCII.GetBytes(DeviceId).CopyTo(reply, 6);
            return reply;
        }

        private Slot Find(byte[] address)
        {
            Slot slot;
            if (address[0] != 0x01 || address[2] != 1 || !slots.TryGetValue(Key(address[1], address[3]), out slot))
                throw new PaRefused(PaModule.InvalidIndex);
            return slot;
        }

        public byte[] Read(byte[] address)
        {
            Slot slot = Find(address);
            if (slot == slots[PrimaryValue])
                return DataConverter.GetBytes((float)(Trimmed() * Factor()));
            return slot.Value;
        }

        public void Write(byte[] data)
        {
            Slot slot = Find(data);
            if (!slot.Writable)
                throw new PaRefused(PaModule.AccessDenied);
            byte[] value = new byte[data.Length - 4];
            Array.Copy(data, 4, value, 0, value.Length);
            if (value.Length != slot.Value.Length)
                throw new PaRefused(PaModule.WriteLengthError);
            if (slot == slots[PrimaryValueUnit] && PAPressureUnit.GetUnitById(IBitConverter.ToUInt16(value, 0, false)) == null)
                throw new PaRefused(PaModule.InvalidRange);
            slot.Value = value;

            if (slot == slots[CalPointLo])
            {
                lowValue = DataConverter.ToSingle(value, 0) / Factor();
                lowRaw = Pressure;
            }
            else if (slot == slots[CalPointHi] && Pressure != lowRaw)
                gain = (DataConverter.ToSingle(value, 0) / Factor() - lowValue) / (Pressure - lowRaw);
            else if (slot == slots[TrimReset])
            {
                gain = 1;
                lowRaw = lowValue = 0;
            }
        }
    }

    /// <summary>
    /// Thrown when the module or the device refuses a command, with the error word it answers.
    /// </summary>
    public class PaRefused : Exception
    {
        public readonly uint Error;

        public PaRefused(uint error)
        {
            Error = error;
        }
    }
}
