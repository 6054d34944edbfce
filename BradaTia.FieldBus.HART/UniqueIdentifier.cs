using System;

namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// Who a field device is, as its command 0 reply tells: manufacturer, device type, revisions,
    /// device id, and the 5-byte unique address that long frames to it carry.
    /// </summary>
    public class UniqueIdentifier : IDisposable
    {
        /// <summary>
        /// Reads a command 0 reply of at least 12 bytes: [0] 254, [1..2] expanded device type (up
        /// to HART 6 the manufacturer id and the device type), [3] preambles the device needs, [4]
        /// universal revision, [5] device revision, [6] software revision, [7] hardware revision in
        /// the top 5 bits, [8] flags, [9..11] device id; from HART 7, [17..18] the manufacturer id.
        /// </summary>
        internal UniqueIdentifier(byte[] data, byte pollingAddress)
        {
            Device_Type = (ushort)((data[1] << 8) | data[2]);
            Manufacture_Id = data[1];
            Preambles = data[3];
            Universal_Rev = data[4];
            Device_Rev = data[5];
            Soft_Rev = data[6];
            Hard_Rev = (byte)(data[7] >> 3);
            Device_ID = (uint)((data[9] << 16) | (data[10] << 8) | data[11]);
            if (Universal_Rev >= 7 && data.Length >= 19)
                Manufacture_Id = (ushort)((data[17] << 8) | data[18]);
            Polling_Address = pollingAddress;
            // The top two bits of byte 0 are the master and burst bits of a frame, not address.
            UniqueAddress = new byte[] { (byte)(data[1] & 0x3F), data[2], data[9], data[10], data[11] };
        }

        public ushort Manufacture_Id { get; private set; }
        public ushort Device_Type { get; private set; }
        public uint Device_ID { get; private set; }
        public byte Universal_Rev { get; private set; }
        public byte Device_Rev { get; private set; }
        public byte Soft_Rev { get; private set; }
        public byte Hard_Rev { get; private set; }

        /// <summary>
        /// Preambles the requests to the device start with.
        /// </summary>
        public byte Preambles { get; set; }

        public byte Polling_Address { get; set; }

        public byte[] UniqueAddress { get; private set; }

        /// <summary>
        /// The same device: the same unique address.
        /// </summary>
        public bool IsEqual(UniqueIdentifier other)
        {
            if (other == null) return false;
            for (int i = 0; i < 5; i++)
            {
                if (UniqueAddress[i] != other.UniqueAddress[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// Holds no resources; the device releases it with its other members.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
