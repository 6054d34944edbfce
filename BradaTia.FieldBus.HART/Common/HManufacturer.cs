using System;

namespace BradaTia.FieldBus.HART.Common
{
    /// <summary>
    /// A manufacturer id of the HART manufacturer table and the manufacturer's name. Like
    /// HDeviceType, every instance comes from the fixed table below.
    /// </summary>
    public class HManufacturer
    {
        private UInt16 _Id;
        private string _Name;

        public UInt16 Id
        {
            get { return _Id; }
        }

        public string Name
        {
            get { return _Name; }
        }

        private HManufacturer(UInt16 id, string name)
        {
            _Id = id;
            _Name = name;
        }

        /// <summary>
        /// The ids 0x01 to 0x4E as the table gave them; later ids show as hex numbers.
        /// </summary>
        private static HManufacturer[] ManufacturerCollection = new HManufacturer[]{
                                                            new HManufacturer(0x01, "Acromag"),
                                                            new HManufacturer(0x02, "Allen Bradley"),
                                                            new HManufacturer(0x03, "Ametek"),
                                                            new HManufacturer(0x04, "Analog Devices"),
                                                            new HManufacturer(0x05, "Elsag Bailey"),
                                                            new HManufacturer(0x06, "Beckman"),
                                                            new HManufacturer(0x07, "Bell Microsensor"),
                                                            new HManufacturer(0x08, "Bourns"),
                                                            new HManufacturer(0x09, "Bristol Babcock"),
                                                            new HManufacturer(0x0A, "Brooks Instrument"),
                                                            new HManufacturer(0x0B, "Chessell"),
                                                            new HManufacturer(0x0C, "Combustion Engineering"),
                                                            new HManufacturer(0x0D, "Daniel Industries"),
                                                            new HManufacturer(0x0E, "Delta"),
                                                            new HManufacturer(0x0F, "Dieterich Standard"),
                                                            new HManufacturer(0x10, "Dohrmann"),
                                                            new HManufacturer(0x11, "Endress+Hauser"),
                                                            new HManufacturer(0x12, "Fischer & Porter"),
                                                            new HManufacturer(0x13, "Fisher Controls"),
                                                            new HManufacturer(0x14, "Foxboro"),
                                                            new HManufacturer(0x15, "Fuji"),
                                                            new HManufacturer(0x16, "Hartmann & Braun"),
                                                            new HManufacturer(0x17, "Honeywell"),
                                                            new HManufacturer(0x18, "ITT Barton"),
                                                            new HManufacturer(0x19, "Kay Ray/Sensall"),
                                                            new HManufacturer(0x1A, "Kent"),
                                                            new HManufacturer(0x1B, "Leeds & Northrup"),
                                                            new HManufacturer(0x1C, "Leslie"),
                                                            new HManufacturer(0x1D, "M-System"),
                                                            new HManufacturer(0x1E, "Measurex"),
                                                            new HManufacturer(0x1F, "Micro Motion"),
                                                            new HManufacturer(0x20, "Moore Industries"),
                                                            new HManufacturer(0x21, "Moore Products"),
                                                            new HManufacturer(0x22, "Ohkura Electric"),
                                                            new HManufacturer(0x23, "Paine"),
                                                            new HManufacturer(0x24, "Rochester Instrument Systems"),
                                                            new HManufacturer(0x25, "Ronan"),
                                                            new HManufacturer(0x26, "Rosemount"),
                                                            new HManufacturer(0x27, "Peek Measurement"),
                                                            new HManufacturer(0x28, "Schlumberger"),
                                                            new HManufacturer(0x29, "Sensall"),
                                                            new HManufacturer(0x2A, "Siemens"),
                                                            new HManufacturer(0x2B, "Weed"),
                                                            new HManufacturer(0x2C, "Toshiba"),
                                                            new HManufacturer(0x2D, "Transmation"),
                                                            new HManufacturer(0x2E, "Rosemount Analytic"),
                                                            new HManufacturer(0x2F, "Neles-Jamesbury"),
                                                            new HManufacturer(0x30, "Valtek"),
                                                            new HManufacturer(0x31, "Varec"),
                                                            new HManufacturer(0x32, "Viatran"),
                                                            new HManufacturer(0x33, "Delta/Weed"),
                                                            new HManufacturer(0x34, "Westinghouse"),
                                                            new HManufacturer(0x35, "Xomox"),
                                                            new HManufacturer(0x36, "Yamatake"),
                                                            new HManufacturer(0x37, "Yokogawa"),
                                                            new HManufacturer(0x38, "Nuovo Pignone"),
                                                            new HManufacturer(0x39, "Promac"),
                                                            new HManufacturer(0x3A, "Exac"),
                                                            new HManufacturer(0x3B, "Mobrey"),
                                                            new HManufacturer(0x3C, "Arcom Control System"),
                                                            new HManufacturer(0x3D, "Princo"),
                                                            new HManufacturer(0x3E, "Smar"),
                                                            new HManufacturer(0x3F, "Foxboro Eckardt"),
                                                            new HManufacturer(0x40, "Measurement Technology"),
                                                            new HManufacturer(0x41, "Applied System Technologies"),
                                                            new HManufacturer(0x42, "Samson"),
                                                            new HManufacturer(0x43, "Sparling Instruments"),
                                                            new HManufacturer(0x44, "Fireye"),
                                                            new HManufacturer(0x45, "Krohne"),
                                                            new HManufacturer(0x46, "Betz"),
                                                            new HManufacturer(0x47, "Druck"),
                                                            new HManufacturer(0x48, "SOR"),
                                                            new HManufacturer(0x49, "Elcon Instruments"),
                                                            new HManufacturer(0x4A, "EMCO"),
                                                            new HManufacturer(0x4B, "Termiflex"),
                                                            new HManufacturer(0x4C, "VAF Instruments"),
                                                            new HManufacturer(0x4D, "Westlock Controls"),
                                                            new HManufacturer(0x4E, "Drexelbrook")
                                                           };

        /// <summary>
        /// Null for an id the table does not hold.
        /// </summary>
        public static HManufacturer GetManufacturerById(UInt16 id)
        {
            foreach (HManufacturer manufacturer in ManufacturerCollection) if (manufacturer.Id == id) return manufacturer;
            return null;
        }
    }
}
