/*
 * Packs a jog command into a byte telegram: the bytes C1 and C2 come first, then the bytes
 * DataConverter produces for SlewRate, then those for MaxPressure.
 */
using System.Collections.Generic;
using System.Text;

namespace BradaTia.Instrument.Controllers
{
    public struct Jog
    {
        private byte C1;
        private byte C2;
        private float SlewRate;
        private float MaxPressure;

        /// <summary>
        /// The telegram is rebuilt on every read, so its length is two plus the byte counts that
        /// DataConverter.GetBytes returns for the two floats.
        /// </summary>
        public byte[] Telegram
        {
            get
            {
                List<byte> block = new List<byte>();
                block.Add(C1);
                block.Add(C2);
                byte[] result = DataConverter.GetBytes(SlewRate);
                block.AddRange(result);
                result =  DataConverter.GetBytes(MaxPressure);
                block.AddRange(result);
                return block.ToArray();
            }
        }

        public Jog(byte c1, byte c2, float slewrate,float maxPressure)
        {
            this.C1 = c1;
            this.C2 = c2;
            this.SlewRate = slewrate;
            this.MaxPressure = maxPressure;
        }
    }
}
