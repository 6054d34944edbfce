/*
 * Holds a barometric sensor's calibration offset, date and access role, and converts them to and
 * from a nine-byte block. Telegram writes the offset's four bytes, the year as high then low byte,
 * the month, the day and the role byte. TryParse reads the same layout back from the same
 * positions. The time of day is never written, so a round trip keeps only the date.
 */
using System;

using BradaTia;
using BradaTia.Instrument.Security;


namespace BradaTia.Instrument.DigitalBaroSensor
{
    /// <summary>
    /// Provides the Data structure for the DigitalBaroSensorCalData
    /// serialization and deserializion.
    /// 
    /// User could derive from this class to add its proprietary fields
    /// </summary>
    public class DBSCalData
    {
        private float _offset = 0.0f;
        
        /// <summary>
        /// Offset in kPa 
        /// </summary>
        public float Offset
        {
            get { return _offset; }
        }

        private DateTime _date = new DateTime();
        public DateTime Date
        {
            get { return _date; }
        }

        private AccessRoles _role = AccessRoles.None;
        public AccessRoles Role
        {
            get { return _role; }
        }

        /// <summary>
        /// Available especially for nested exchangable protocols
        /// </summary>
        public byte[] Telegram
        {   
            get    // serialization code
            {
                byte[] soffset = DataConverter.GetBytes(Offset);
                // A year of 2023 (0x07E7) becomes 0x07 then 0xE7 at indexes 4 and 5. The role is
                // cast to a single byte.
                byte[] dbCalData = new byte[] { soffset[0], soffset[1], soffset[2], soffset[3], 
                    (byte)(Date.Year >> 8), (byte)(Date.Year), 
                    (byte)(Date.Month), (byte)(Date.Day), 
                    (byte)Role };
                return dbCalData;
            }
        }

        #region ..ctor
        public DBSCalData()
        {
        }

        public DBSCalData(float offset_kpa, DateTime date, AccessRoles role)
        {
            _offset = offset_kpa;
            _date = date;
            _role = role;
        }
        #endregion

        public static bool TryParse(byte[] block, out DBSCalData bcData)
        {
            // bcData is assigned before the try, so it is not null even when parsing fails.
            bcData = new DBSCalData();
            try
            {
                float offset = DataConverter.ToSingle(block, 0);
                DateTime date = new DateTime(block[4] << 8 | block[5], block[6], block[7]);
                AccessRoles role = (AccessRoles)block[8];
                bcData = new DBSCalData(offset, date, role);
                return true;
            }
            catch
            {
                // Any exception ends here, such as from a null or short block, or from an invalid
                // month or day.
                return false;
            }
        }

    }
}
