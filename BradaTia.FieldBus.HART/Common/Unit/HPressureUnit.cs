using System;

namespace BradaTia.FieldBus.HART.Common.Unit {
    /// <summary>
    /// Pressure units known by code, each with a factor in units per kPa, e.g. psi 0.1450377 means
    /// 1 kPa = 0.1450377 psi.
    /// </summary>
    public class HPressureUnit : HUnit {

        #region Constants

        /// <summary>
        /// kPa has factor 1 and is the base every factor refers to.
        /// </summary>
        private static readonly HPressureUnit _ReferenceUnit = new HPressureUnit((byte)12, "kPa", "KPA", "kPa", 1);
        //
        // Add new unit here
        //
        private static readonly HPressureUnit[] UnitCollection = new HPressureUnit[] {
            new HPressureUnit((byte)1, "inH2O@68°F", "INH2O@68F", "inH2O @ 68°F", 4.02185799382484),
            new HPressureUnit((byte)2, "inHg@0°C", "INHG", "inHg @ 0°C", 0.295299833),
            new HPressureUnit((byte)3, "ftH2O@68°F", "FTH2O@68F", "ftH2O @ 68°F", 0.335154529531354),
            new HPressureUnit((byte)4, "mmH2O@68°F", "MMH2O@68F", "mmH2O @ 68°F", 102.155100782),
            new HPressureUnit((byte)5, "mmHg@0°C", "HG", "mmHg @ 0°C", 7.500615758),
            new HPressureUnit((byte)6, "psi", "PSI", "psi", 0.1450377),
            new HPressureUnit((byte)7, "bar", "BAR", "bar", 0.01),
            new HPressureUnit((byte)8, "mbar", "MBAR", "mbar", 10),
            new HPressureUnit((byte)9, "gf/cm2", 10.1971621),
            new HPressureUnit((byte)10, "kgf/cm2", 0.0101971621),
            new HPressureUnit((byte)11, "Pa", "PA", "Pa", 1000),
            new HPressureUnit((byte)12, "kPa", "KPA", "kPa", 1),
            new HPressureUnit((byte)13, "torr", "TORR", "torr", 7.50061682823),
            new HPressureUnit((byte)14, "atm", "ATM", "atm", 0.0098692),
            new HPressureUnit((byte)145, "inH2O@60°F", "INH2O@60F", "inH2O @ 60°F", 4.019871740701961),
            new HPressureUnit((byte)170, "cmH2O@4°C", "CMH2O@4C", "cmH2O @ 4°C", 10.19716213),
            new HPressureUnit((byte)171, "mH2O@4°C", "MH2O@4C", "mH2O @ 4°C", 0.1019716213),
            new HPressureUnit((byte)172, "cmHg@0°C", "CMHG@0C", "cmHg @ 0°C", 0.7500615758),
            new HPressureUnit((byte)173, "psf", "PSF", "psf", 20.8854342),
            new HPressureUnit((byte)174, "hPa", "HPA", "hPa", 10),
            new HPressureUnit((byte)175, "psia", "PSIA", "psia", 0.1450377),
            new HPressureUnit((byte)176, "kg/m2", "KGM", "kg/m2", 101.9716213),
            new HPressureUnit((byte)177, "ftH2O@4°C", "FTH2O@4C", "ftH2O @ 4°C", 0.33455256331297),
            new HPressureUnit((byte)178, "ftH2O@60°F", "FTH2O@60F", "ftH2O @ 60°F", 0.334989311680276),
            new HPressureUnit((byte)179, "mHg@0°C", "MHG@0C", "mHg @ 0°C", 0.007500615758),
            new HPressureUnit((byte)237, "MPa", "MPA", "MPa", 0.001),
            new HPressureUnit((byte)238, "inH2O@4°C", "INH2O@4C", "inH2O @ 4°C", 4.0146307597556),
            new HPressureUnit((byte)239, "mmH2O@4°C", "MMH2O@4C", "mmH2O @ 4°C", 101.9716213),
        };

        #endregion

        /// <summary>
        /// Reference value base for all convertion.
        /// </summary>
        public static HPressureUnit ReferenceUnit { get { return _ReferenceUnit; } }


        #region Member

        private double _Factor = 0;

        /// <summary>
        /// Conversion factor of this unit to the reference base.
        /// </summary>
        public double Factor {
            get { return _Factor; }
            set { _Factor = value; }
        }

        /// <summary>
        /// Constructor. Create an unit instance
        /// </summary>
        /// <param name="code">Identity code of standard unit</param>
        /// <param name="name">Mnemonic name of unit</param>
        /// <param name="alias">Alias name of unit</param>
        /// <param name="offical">Offical name</param>
        /// <param name="factor">Conversion factor</param>
        public HPressureUnit(byte code, string name, string alias, string offical,  double factor) : base(code, name, alias, offical) {
            Factor = factor;
        }

        /// <summary>
        /// Constructor. Create an unit instance
        /// </summary>
        /// <param name="code">Identity code of standard unit</param>
        /// <param name="name">Mnemonic name of unit</param>
        /// <param name="factor">Conversion factor</param>
        public HPressureUnit(byte code, string name, double factor) : base(code, name, name, name) {
            Factor = factor;
        }

        #endregion


        #region To be inherited

        /// <summary>
        /// Convert value of this unit to value of comparable unit with same type.
        /// </summary>
        /// <param name="sourceValue">Source value, which is the value of this unit to convert from</param>
        /// <param name="destUnit">Destination unit</param>
        /// <returns>Value of converted destination unit</returns>
        public override double Convert(double sourceValue, HUnit destUnit) {
            // Scales through kPa: value * dest / source, e.g. 1 bar to kPa is 1 * 1 / 0.01 = 100.
            // Another unit type gives NaN.
            if (destUnit is HPressureUnit)
                return sourceValue * (((HPressureUnit)destUnit).Factor / this.Factor);
            else
                return double.NaN;
        }

        /// <summary>
        /// Convert value of source unit to value of comparable unit with same type.
        /// </summary>
        /// <param name="sourceUnit">Source unit</param>
        /// <param name="sourceValue">Source value, which is the value of source unit to convert from</param>
        /// <param name="destUnit">Destination unit</param>
        /// <returns>Value of converted destination unit</returns>
        public static double Convert(HPressureUnit sourceUnit, double sourceValue, HPressureUnit destUnit) {
            // A null unit gives NaN instead of throwing.
            if (sourceUnit != null && destUnit != null)
                return sourceValue * destUnit.Factor / sourceUnit.Factor;
            else
                return double.NaN;
        }



        /// <summary>
        /// Convert value of this unit to kPa.
        /// </summary>
        /// <param name="value">Source value, to be convert to kPa</param>
        /// <returns>Value in kPa</returns>
        public double ConvertTokPa(double value) {
            return ConvertTokPa(this, value);
        }

        /// <summary>
        /// Convert value of source unit to kPa.
        /// </summary>
        /// <param name="sourceUnit">Source unit</param>
        /// <param name="sourceValue">Source value, to be convert to kPa</param>
        /// <returns>Value in kPa</returns>
        public static double ConvertTokPa(HPressureUnit sourceUnit, double sourceValue) {
            // Dividing by the factor gives kPa, e.g. 1000 Pa / 1000 = 1 kPa.
            if (sourceUnit != null)
                return sourceValue / sourceUnit.Factor;
            else
                return double.NaN;
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Get unit by code value
        /// </summary>
        /// <param name="code">To find out the unit with specified identity code</param>
        /// <returns>Unit if found, otherwise return null</returns>
        public static HPressureUnit GetUnitByCode(byte code) {
            // Looks up this table only; an unknown code gives null.
            return (HPressureUnit)HUnit.GetUnitByCode(code, UnitCollection);
        }

        /// <summary>
        /// Get unit by name or alias
        /// </summary>
        /// <param name="name">To find out the unit with specified name or alias name</param>
        /// <returns>Unit if found, otherwise return null</returns>
        public static HPressureUnit GetUnitByName(string name) {
            return (HPressureUnit)HUnit.GetUnitByName(name, UnitCollection);
        }

        #endregion
    }
}
