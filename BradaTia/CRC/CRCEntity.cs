namespace BradaTia.CRC
{
    public enum CRCCoding
    {
        /// <summary>The 16-bit sum of the bytes (CPPI frame check).</summary>
        Sum,
        /// <summary>CRC-16/CCITT: polynomial 0x1021, start 0xFFFF (firmware images).</summary>
        CCITT
    }

    public class CRCEntity
    {
        private readonly CRCCoding coding;

        public CRCEntity(CRCCoding coding)
        {
            this.coding = coding;
        }

        public uint Sum(byte[] data)
        {
            uint crc = coding == CRCCoding.CCITT ? 0xFFFFu : 0u;
            foreach (byte b in data)
            {
                if (coding == CRCCoding.Sum)
                {
                    crc += b;
                    continue;
                }
                crc ^= (uint)b << 8;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 0x8000) != 0 ? (crc << 1) ^ 0x1021 : crc << 1;
            }
            return crc & 0xFFFF;
        }
    }
}
