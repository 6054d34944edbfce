// Stand-in: one HART field device on loop channel 0 of the board stand-in's HART modem (CPPI code
// 0x0301, see CPPIDataLink): a pressure transmitter answering the universal and the
// common-practice commands the HART stack sends, and the sensor trim of its device description's
// driver (VDD_0026_82: command 82, restore 138). Frames are the library's own HartFrame.
using System;
using System.Collections.Generic;
using BradaTia;
using BradaTia.FieldBus.HART;
using BradaTia.FieldBus.HART.Common.Unit;

namespace Devices
{
    /// <summary>
    /// The transmitter measures Pressure (kPa, which a test may set) through its sensor trim
    /// (gain and offset) and shows it as the PV in its PV unit; its loop current is 4..20 mA over
    /// LRV..URV, or the value fixed by command 40, put out through its D/A trims. Every write is
    /// kept and read back. A request with a wrong check byte, or to another address, gets no
    /// answer; a command it does not have gets response code 64. While Garbled is set, the line
    /// spoils the check byte of its replies.
    /// </summary>
    public class HartDevice
    {
        public const byte ManufacturerId = 0x26;
        public const byte DeviceType = 0x01;
        public static readonly byte[] DeviceId = { 0x0A, 0x1B, 0x2C };

        public float Pressure = 250f;
        public bool Garbled = false;

        private byte pollingAddress = 0;
        private byte loopCurrentMode = 1;
        private byte responsePreambles = 5;
        private byte[] message = PackedASCII.Encode("STAND-IN PRESSURE TRANSMITTER", 32);
        private byte[] tagDescriptorDate = Join(PackedASCII.Encode("PT-001", 8), PackedASCII.Encode("LOOP 1", 16), new byte[] { 1, 1, 126 });
        private byte[] finalAssembly = { 0x00, 0x30, 0x39 };
        private byte[] longTag = Join(System.Text.Encoding.ASCII.GetBytes("PT-001 STAND-IN"), new byte[17]);
        private byte pvUnit = 12;
        private float lrv = 0f, urv = 1000f;
        private float damping = 0.5f;
        private byte transferFunction = 0;
        private byte burstCommand = 1, burstMode = 0;
        private float fixedCurrent = float.NaN;
        // Sensor trim: PV(kPa) = gain * Pressure + offset; the low trim point as (input, value).
        private float gain = 1f, offset = 0f, lowInput = 0f, lowValue = 0f;
        // D/A trim of the loop current (LoopOutput).
        private float daZero = 0f, daGain = 1f;

        private const float SensorLower = -100f, SensorUpper = 2000f, MinSpan = 10f;

        private static byte[] Join(params byte[][] parts)
        {
            List<byte> all = new List<byte>();
            foreach (byte[] part in parts) all.AddRange(part);
            return all.ToArray();
        }

        private static HPressureUnit Unit(byte code)
        {
            return HPressureUnit.GetUnitByCode(code);
        }

        private float ToUnit(float kPa)
        {
            return (float)HPressureUnit.ReferenceUnit.Convert(kPa, Unit(pvUnit));
        }

        private float ToKPa(float value, byte unit)
        {
            return (float)Unit(unit).ConvertTokPa(value);
        }

        private float PVkPa
        {
            get { return gain * Pressure + offset; }
        }

        private float Percent
        {
            get { return (PVkPa - lrv) / (urv - lrv) * 100f; }
        }

        /// <summary>
        /// The loop current the transmitter sets.
        /// </summary>
        public float Current
        {
            get
            {
                if (!float.IsNaN(fixedCurrent)) return fixedCurrent;
                return Math.Max(3.8f, Math.Min(20.5f, 4f + 16f * Percent / 100f));
            }
        }

        /// <summary>
        /// The current on the loop: Current through the D/A trims, zero (added) and gain (about
        /// 4 mA), which commands 45 and 46 set from the current measured at the fixed one.
        /// </summary>
        public float LoopOutput
        {
            get { return 4f + daZero + daGain * (Current - 4f); }
        }

        /// <summary>
        /// The 0x0301 request block (channel, then the HART request) and the reply bytes; none
        /// when no device answers.
        /// </summary>
        public byte[] Answer(byte[] block)
        {
            HartFrame request = HartFrame.Parse(block, 1, block.Length, false, null);
            if (block[0] != 0 || request == null || request.Status != null || !IsMine(request.Address))
                return new byte[0];

            byte code = 0;
            byte[] data;
            try
            {
                data = Reply(request.Command, request.Data ?? new byte[0], ref code);
            }
            catch (IndexOutOfRangeException)
            {
                // Too few data bytes.
                code = 5;
                data = null;
            }
            if (code != 0 && code != 14)
                data = null;
            data = data ?? new byte[0];

            HartFrame reply = new HartFrame
            {
                Preambles = responsePreambles,
                Delimiter = (byte)(request.Delimiter | 0x04),
                Address = request.Address,
                Command = request.Command,
                Status = new byte[] { code, (byte)(float.IsNaN(fixedCurrent) ? 0x00 : 0x08) },
                Data = data,
                ByteCount = (byte)(2 + data.Length),
            };
            byte[] bytes = reply.ToBuffer();
            if (Garbled)
                bytes[bytes.Length - 1] ^= 0x5A;
            return bytes;
        }

        private bool IsMine(byte[] address)
        {
            if (address.Length == 1)
                return (address[0] & 0x3F) == pollingAddress;
            return (address[0] & 0x3F) == (ManufacturerId & 0x3F) && address[1] == DeviceType
                && address[2] == DeviceId[0] && address[3] == DeviceId[1] && address[4] == DeviceId[2];
        }

        private static byte[] F(float value)
        {
            return DataConverter.GetBytes(value);
        }

        private static float F(byte[] data, int index)
        {
            return DataConverter.ToSingle(data, index);
        }

        /// <summary>
        /// The reply data of one command; code is the response code.
        /// </summary>
        private byte[] Reply(byte command, byte[] d, ref byte code)
        {
            switch (command)
            {
                case 0:
                    return Join(new byte[] { 254, ManufacturerId, DeviceType, 5, 5, 1, 1, 1 << 3, 0 }, DeviceId);
                case 1:
                    return Join(new byte[] { pvUnit }, F(ToUnit(PVkPa)));
                case 2:
                    return Join(F(Current), F(Percent));
                case 3:
                    return Join(F(Current), new byte[] { pvUnit }, F(ToUnit(PVkPa)));
                case 6:
                    pollingAddress = d[0];
                    if (d.Length > 1) loopCurrentMode = d[1];
                    return d.Length > 1 ? new byte[] { pollingAddress, loopCurrentMode } : new byte[] { pollingAddress };
                case 12:
                    return message;
                case 13:
                    return tagDescriptorDate;
                case 14:
                    return Join(new byte[] { 0x01, 0xE2, 0x40, pvUnit }, F(ToUnit(SensorUpper)), F(ToUnit(SensorLower)), F(ToUnit(MinSpan)));
                case 15:
                    return Join(new byte[] { 0, transferFunction, pvUnit }, F(ToUnit(urv)), F(ToUnit(lrv)), F(damping), new byte[] { 251 });
                case 16:
                    return finalAssembly;
                case 17:
                    message = Take(d, 24);
                    return message;
                case 18:
                    tagDescriptorDate = Take(d, 21);
                    return tagDescriptorDate;
                case 19:
                    finalAssembly = Take(d, 3);
                    return finalAssembly;
                case 20:
                    return longTag;
                case 22:
                    longTag = Take(d, 32);
                    return longTag;
                case 34:
                    damping = F(d, 0);
                    return F(damping);
                case 35:
                    return ReRange(d[0], F(d, 1), F(d, 5), ref code);
                case 40:
                    fixedCurrent = F(d, 0) == 0f ? float.NaN : F(d, 0);
                    return F(F(d, 0));
                case 43:
                    offset = -gain * Pressure;
                    return new byte[0];
                case 44:
                    if (Unit(d[0]) == null) { code = 2; return null; }
                    pvUnit = d[0];
                    return new byte[] { pvUnit };
                case 45:
                case 46:
                    // The D/A trim takes the measured current while the current is fixed.
                    if (float.IsNaN(fixedCurrent)) { code = 9; return null; }
                    if (command == 45)
                        daZero += fixedCurrent - F(d, 0);
                    else
                        daGain *= (fixedCurrent - 4f - daZero) / (F(d, 0) - 4f - daZero);
                    return F(F(d, 0));
                case 47:
                    transferFunction = d[0];
                    return new byte[] { transferFunction };
                case 59:
                    responsePreambles = d[0];
                    return new byte[] { responsePreambles };
                case 108:
                    burstCommand = d[0];
                    return new byte[] { burstCommand };
                case 109:
                    burstMode = d[0];
                    return new byte[] { burstMode };
                case 82:
                    return Trim(d, ref code);
                case 138:
                    gain = 1f; offset = 0f; lowInput = 0f; lowValue = 0f;
                    return new byte[] { d[0] };
                default:
                    code = 64;
                    return null;
            }
        }

        private static byte[] Take(byte[] d, int count)
        {
            byte[] value = new byte[count];
            Array.Copy(d, value, count);
            return value;
        }

        /// <summary>
        /// Command 35: [unit][URV][LRV]. Limits beyond the sensor's are refused (10 LRV too low,
        /// 11 URV too high, 29 no span); a span below the minimum is taken with warning 14.
        /// </summary>
        private byte[] ReRange(byte unit, float upper, float lower, ref byte code)
        {
            if (Unit(unit) == null) { code = 2; return null; }
            float u = ToKPa(upper, unit), l = ToKPa(lower, unit);
            if (l < SensorLower) code = 10;
            else if (u > SensorUpper) code = 11;
            else if (u <= l) code = 29;
            else
            {
                if (u - l < MinSpan) code = 14;
                urv = u;
                lrv = l;
            }
            return Join(new byte[] { unit }, F(upper), F(lower));
        }

        /// <summary>
        /// Command 82: [device variable 0][trim point 1 low, 2 high][unit][value]. The low point
        /// moves the offset, the high point then the gain about the low point.
        /// </summary>
        private byte[] Trim(byte[] d, ref byte code)
        {
            if (d[0] != 0 || Unit(d[2]) == null) { code = 2; return null; }
            float value = ToKPa(F(d, 3), d[2]);
            if (d[1] == 1)
            {
                offset = value - gain * Pressure;
                lowInput = Pressure;
                lowValue = value;
            }
            else if (d[1] == 2 && Pressure != lowInput)
            {
                gain = (value - lowValue) / (Pressure - lowInput);
                offset = lowValue - gain * lowInput;
            }
            else
            {
                code = 2;
                return null;
            }
            return Take(d, 7);
        }
    }
}
