using System;

namespace BradaTia.FieldBus.Profibus.Common
{
    /// <summary>
    /// The PA profile's pressure units (codes 1130 to 1158), each with a factor in units per kPa,
    /// e.g. bar 0.01 means 1 kPa = 0.01 bar.
    /// </summary>
    public class PAPressureUnit : PAUnit
    {
        private static readonly PAPressureUnit[] UnitCollection = new PAPressureUnit[] {
            new PAPressureUnit(1130, "Pa", 1000),
            new PAPressureUnit(1131, "GPa", 1e-6),
            new PAPressureUnit(1132, "MPa", 0.001),
            new PAPressureUnit(1133, "kPa", 1),
            new PAPressureUnit(1134, "mPa", 1e6),
            new PAPressureUnit(1135, "uPa", 1e9),
            new PAPressureUnit(1136, "hPa", 10),
            new PAPressureUnit(1137, "bar", 0.01),
            new PAPressureUnit(1138, "mbar", 10),
            new PAPressureUnit(1139, "torr", 7.50061682823),
            new PAPressureUnit(1140, "atm", 0.0098692),
            new PAPressureUnit(1141, "psi", 0.1450377),
            new PAPressureUnit(1142, "psia", 0.1450377),
            new PAPressureUnit(1143, "psig", 0.1450377),
            new PAPressureUnit(1144, "g/cm2", 10.1971621),
            new PAPressureUnit(1145, "kg/cm2", 0.0101971621),
            new PAPressureUnit(1146, "inH2O", 4.0146307597556),
            new PAPressureUnit(1147, "inH2O@4°C", 4.0146307597556),
            new PAPressureUnit(1148, "inH2O@68°F", 4.02185799382484),
            new PAPressureUnit(1149, "mmH2O", 101.9716213),
            new PAPressureUnit(1150, "mmH2O@4°C", 101.9716213),
            new PAPressureUnit(1151, "mmH2O@68°F", 102.155100782),
            new PAPressureUnit(1152, "ftH2O", 0.33455256331297),
            new PAPressureUnit(1153, "ftH2O@4°C", 0.33455256331297),
            new PAPressureUnit(1154, "ftH2O@68°F", 0.335154529531354),
            new PAPressureUnit(1155, "inHg", 0.295299833),
            new PAPressureUnit(1156, "inHg@0°C", 0.295299833),
            new PAPressureUnit(1157, "mmHg", 7.500615758),
            new PAPressureUnit(1158, "mmHg@0°C", 7.500615758),
        };

        private double factor;

        private PAPressureUnit(ushort id, string name, double factor)
            : base(id, name, name, name)
        {
            this.factor = factor;
        }

        /// <summary>
        /// Units of this unit in one kPa.
        /// </summary>
        public double Factor
        {
            get { return factor; }
        }

        public double ConvertTokPa(double value)
        {
            return value / factor;
        }

        /// <summary>
        /// Null for a code that is no pressure unit.
        /// </summary>
        public static PAPressureUnit GetUnitById(ushort id)
        {
            return (PAPressureUnit)GetUnitById(id, UnitCollection);
        }
    }
}
