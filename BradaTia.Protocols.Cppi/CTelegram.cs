/*
 * Builds and parses framed telegrams made of a four-byte header, address, control, a big-endian
 * 16-bit code, a big-endian 16-bit data length, the data, a 16-bit checksum and the header bytes
 * reversed as a trailer. CTelegram assembles the whole frame once in its constructor. CDatagram
 * checks a received buffer's framing and checksum, then fills its fields and Response. In both
 * classes the checksum covers the bytes from the address through the data, computed with CRCEntity
 * in Sum mode and cast to 16 bits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BradaTia.CRC;

namespace BradaTia.Protocols.Cppi
{
    public class CTelegram
    {
        private readonly byte[] Header = new byte[] { 0xAA, 0xBB, 0xCC, 0xDD };

        private readonly byte[] Trailer = new byte[] { 0xDD, 0xCC, 0xBB, 0xAA };

        private byte[] telegram = null;

        public byte[] Telegram
        {
            get { return telegram; }
        }

        private CTelegram()
        {
        }

        public CTelegram(byte address, byte control, ushort code, byte[] data)
        {
            telegram = CreateTelegram(address, control, code, data);
        }

        /// <summary>
        /// Control defaults to 2 when the caller does not supply it.
        /// </summary>
        public CTelegram(byte address, ushort code, byte[] data)
        {
            telegram = CreateTelegram(address, 2, code, data);
        }

        public CTelegram(byte address, ushort code)
        {
            telegram = CreateTelegram(address, 2, code, null);
        }

        /// <summary>
        /// Null data writes a zero length and no payload, so the shortest frame is 16 bytes.
        /// </summary>
        private byte[] CreateTelegram(byte address, byte control, ushort code, byte[] data)
        {
            List<byte> list = new List<byte>();

            list.AddRange(Header);
            list.Add(address);
            list.Add(control);
            list.Add((byte)(code >> 8));
            list.Add((byte)code);
            int length = data == null ? 0 : data.Length;
            list.Add((byte)(length >> 8));
            list.Add((byte)length);
            if (data != null)
                list.AddRange(data);

            // The checksum input is the address, control, two code bytes, two length bytes and the
            // data, hence length + 6; starting the copy at offset 4 skips the header. With 3 data
            // bytes the list holds 13 bytes and bytes 4 to 12 are summed.
            byte[] buffer = new byte[length + 6];
            Array.Copy(list.ToArray(), 4, buffer, 0, buffer.Length);
            ushort crc = (ushort)new CRCEntity(CRCCoding.Sum).Sum(buffer);
            list.Add((byte)(crc >> 8));
            list.Add((byte)(crc));
            list.AddRange(Trailer);
            return list.ToArray();
        }
    }

    public enum CResponse
    {
        OK=0,
        CError=1,
        InvalidTelegram=2,
        CRCError=3,
        // The names other versions' callers use for the same values.
        NoErrors = OK,
        NoError = OK,
        OP_OK = OK,
        Error = CError,
        EXED = CError,
        Unknow = InvalidTelegram
    }

    public class CDatagram
    {
        private byte address = 0;

        public byte Address
        {
            get { return address; }
        }

        private byte control = 0;

        public byte Control
        {
            get { return control; }
        }

        private ushort code = 0;

        public ushort Code
        {
            // The top bit of the raw code is a status flag, so it is masked off here; a raw 0x8012
            // reads as 0x0012.
            get { return (ushort)(code & 0x7FFF); }
        }

        public ushort DataLength
        {
            get { return block == null ? (ushort)0 : (ushort)block.Length; }
        }

        private byte[] block = new byte[0];

        public byte[] Block
        {
            get { return block; }
        }

        private ushort crc = 0;

        public ushort CRC
        {
            get { return crc; }
        }

        private CResponse response = CResponse.InvalidTelegram;

        public CResponse Response
        {
            get { return response; }
        }

        private byte[] metaData = new byte[0];

        public byte[] MetaData
        {
            get { return metaData; }
        }

        public int ErrorCode
        {
            get 
            {
                if (Response == CResponse.CError && DataLength >= 2)
                {
                    // An error reply carries a big-endian error number in its first two data
                    // bytes; every other case returns 0.
                    return Block[0] << 8 | Block[1];
                }
                else
                    return 0;
            }
        }

        public CDatagram()
        {

        }

        /// <summary>
        /// The raw buffer is kept as MetaData even when parsing fails; a null buffer leaves all
        /// defaults, with Response set to InvalidTelegram.
        /// </summary>
        public CDatagram(byte[] buffer)
        {
            if (buffer != null)
            {
                metaData = buffer;
                // 16 bytes is the minimum frame: 4 header, 6 fixed fields, 2 checksum and 4
                // trailer bytes. The trailer is checked from the end backwards.
                if (buffer.Length >= 16 && (buffer[0] == 0xAA && buffer[1] == 0xBB && buffer[2] == 0xCC && buffer[3] == 0xDD && buffer[buffer.Length - 1] == 0xAA && buffer[buffer.Length - 2] == 0xBB && buffer[buffer.Length - 3] == 0xCC && buffer[buffer.Length - 4] == 0xDD))
                {
                    // Subtracting 10 drops the header, checksum and trailer; a 20-byte buffer sums
                    // 10 bytes.
                    byte[] crcBuffer = new byte[buffer.Length - 10];
                    Array.Copy(buffer, 4, crcBuffer, 0, crcBuffer.Length);
                    ushort _crc = (ushort)new CRCEntity(CRCCoding.Sum).Sum(crcBuffer);
                    if (_crc == ((buffer[buffer.Length - 6]) << 8 | buffer[buffer.Length - 5]))
                    {
                        address = buffer[4];
                        control = buffer[5];
                        code = (ushort)((buffer[6]) << 8 | buffer[7]);
                        // Block size comes from the buffer size, not the length bytes at offsets 8
                        // and 9, so a 20-byte buffer yields 4 data bytes from offset 10.
                        block = new byte[buffer.Length - 16];
                        Array.Copy(buffer, 10, block, 0, block.Length);
                        crc = _crc;
                        if (((code >> 15)) == 0)
                        {
                            response = CResponse.OK;
                        }
                        else
                        {
                            response = CResponse.CError;
                        }
                    }
                    else
                    {
                        // On a checksum mismatch, address, control, code and block keep their
                        // defaults.
                        response = CResponse.CRCError;
                    }
                }
                else
                {
                    response = CResponse.InvalidTelegram;
                }
            }
        }
    }
}
