/*
 * Holds pressure units as counts per kilopascal and converts between them by the ratio of two
 * factors. A fixed system table feeds the pickers, a second table is reached only through the guid
 * and name lookups, and user units are read lazily from a profile file the first time Customs is
 * read, each scaled against a reference unit. Both lookups search system and custom units before
 * the second table, so on a clash the earlier entry wins.
 */
using System;
using System.Collections.Generic;

namespace BradaTia.Pressure
{
    public class PressureUnits
    {
        /// <summary>
        /// kPa is the base unit with factor 1.0, so every other factor is that unit's count per
        /// kPa: Pa is 1000 and bar is 0.01. Guid 1 is the default reference for custom units.
        /// </summary>
        private static PressureUnit kpa = new PressureUnit(1, "kPa", "KPA", "kPa", 1.0);

        /// <summary>
        /// 1 kPa
        /// </summary>
        public static PressureUnit kPa { get { return PressureUnits.kpa; } }

        /// <summary>
        /// The order here is the order shown in the pickers, and SystemPressureUnitsBox preselects
        /// the first entry. Guids here are non-negative.
        /// </summary>
        private static PressureUnit[] _systems = new PressureUnit[]
        { 
            new PressureUnit(  0,  "Pa", "PA", "Pa", 1000.0),
            new PressureUnit( 12, "hPa", "HPA", "hPa", 10.0),
            kPa,
            new PressureUnit(  2, "MPa", "MPA", "MPa", 0.001),
            new PressureUnit(  5, "mbar", "MBAR", "mbar", 10.0 ),
            new PressureUnit(  4, "bar", "BAR", "bar", 0.01 ),
            new PressureUnit(  3, "psi", "PSI", "psi", 0.1450377 ),
            new PressureUnit(  7, "mmHg@0°C", "HG", "mmHg @ 0°C", 7.500615758 ),
            new PressureUnit( 102, "cmHg@0°C", "cmHg", "cmHg @ 0°C", 0.7500615758 ),
            new PressureUnit( 103, "mHg@0°C", "mHg", "mHg @ 0°C", 0.007500615758 ),
            new PressureUnit(  6, "inHg@0°C", "INHG", "inHg @ 0°C", 0.295299833 ),
            new PressureUnit(  9, "mmH2O@4°C", "H2O", "mmH2O @ 4°C", 101.9716213 ),
            new PressureUnit(  8, "inH2O@4°C", "INH2O", "inH2O @ 4°C", 4.0146307597556 ),
            new PressureUnit(  105, "mH2O@4°C", "mH2O@4C", "mH2O @ 4°C", 0.1019716213 ),
            new PressureUnit(  106, "mmH2O@20°C", "mmH2O@20C", "mmH2O @ 20°C", 102.155100782 ),
            new PressureUnit(  107, "cmH2O@20°C", "cmH2O@20C", "cmH2O @ 20°C", 10.2155100782 ),
            new PressureUnit(  108, "mH2O@20°C", "mH2O@20C", "mH2O @ 20°C", 0.102155100782 ),
            new PressureUnit(  114, "inH2O@20°C", "INH2O20C", "inH2O @ 20°C", 4.02185799382484 ),
            new PressureUnit(  101, "kgf/m2", "kgf/m2", "kgf/m2", 101.9716213 ),
            new PressureUnit( 10, "kgf/cm2", "KGF", "kgf/cm2", 0.01019716213 ),
            new PressureUnit(  109, "mtorr", "mtorr", "mtorr", 7500.61682823 ),
            new PressureUnit(  110, "torr", "torr", "torr", 7.50061682823 ),
            new PressureUnit(  111, "atm", "atm", "atm", 0.0098692 ),
            new PressureUnit( 112, "lb/ft2", "lb/ft2", "lb/ft2", 20.885434 ),
            new PressureUnit( 113, "tsi", "tsi", "tsi", 0.0000647 ),

        };

        /// <summary>
        /// These units never appear in Collection. Some names repeat (inH2O@4°C is also in
        /// _systems, and ftH2O@4°C appears twice here), so GetUnitByName returns whichever it
        /// reaches first.
        /// </summary>
        private static PressureUnit[] _ExtendSystems = new PressureUnit[]
        {
            new PressureUnit(  201,  "inH20@68°F", "INH20@68F", "inH20 @ 68°F", 4.02185799382484),
            new PressureUnit(  203 , "ftH2O@68°F",   "FTH2O@68F",  "ftH2O @ 68°F",  0.335154529531354),
            new PressureUnit(  204 , "mmH2O@68°F",   "MMH2O@68F",  "mmH2O @ 68°F",  102.155100782),
            new PressureUnit(  209 , "gf/cm2",   "gf/cm2",  "gf/cm2",  10.1971621),
            new PressureUnit(  345 , "inH20@60°F",   "INH20@60F",  "inH20 @ 60°F",  4.019871740701961),
            new PressureUnit(  373 , "psf",   "PSF",  "psf",  20.8854342),
            new PressureUnit(  377 , "ftH2O@4°C",   "FTH2O@4C",  "ftH2O @ 4°C",  0.33455256331297),
            new PressureUnit(  378 , "ftH20@60°F",   "FTH20@60F",  "ftH20 @ 60°F",  0.334989311680276),
            new PressureUnit(  438 , "inH2O@4°C",   "INH2O@4C",  "inH2O @ 4°C",  4.0146307597556),

            new PressureUnit(  1131,  "GPa", "GPA", "GPa", 0.000001),
            new PressureUnit(  1134 , "mPa", "mPA", "mPa", 1000000.0),
            new PressureUnit(  1135 , "uPa", "uPA", "uPa", 1000000000.0),

            new PressureUnit(  1152 , "ftH2O", "FTH2O", "ftH2O", 0.33455256331297),
            new PressureUnit(  1153 , "ftH2O@4°C", "FTH2O@4C", "ftH2O @ 4°C", 0.33455256331297),
            new PressureUnit(  1154 , "ftH2O@68°F", "FTH2O@68F", "ftH2O @ 68°F", 0.335154529531354),



        };


        /// <summary>
        /// Null means not yet loaded; each call to LoadCustomPressureUnits replaces the array.
        /// </summary>
        private static PressureUnit[] _customs = null;

        private PressureUnits()
        { 

        }

        public static PressureUnit[] Systems { get { return _systems; } }

        public static PressureUnit[] Customs
        {
            get
            {
                if (_customs == null)
                {
                    LoadCustomPressureUnits();
                }
                return _customs;
            }
        }

        /// <summary>
        /// Reads Customs/Count (default 5) from Profile\Pressure.config under the startup path. For
        /// each index i it then reads section i: Factor (default 1), Name (default USER i+1) and
        /// ReferenceGuid (default 1, which is kPa). Non-numeric text makes Parse throw.
        /// </summary>
        public static void LoadCustomPressureUnits()
        { 
            Profile.iProfile profile= new Profile.iProfile(
                string.Format(
                "{0}\\Profile\\Pressure.config", 
                Windows.Forms.ApplicationEx.StartupPath) );


            int count = int.Parse(profile.GetValue("Customs", "Count", "5"));
            // This is assigned before the loop so that GetUnitByGuid, which goes through Customs,
            // sees a non-null array and does not start a nested load. Slots not yet filled are
            // still null, and GetUnitByGuid skips them.
            _customs= new PressureUnit[count];

            for (int i = 0; i < count; i++)
            {
                double factor = double.Parse(profile.GetValue(i.ToString(), "Factor", "1"));
                string name = profile.GetValue(i.ToString(), "Name", string.Format("USER{0}", i + 1));
                int referenceGuid = int.Parse(profile.GetValue(i.ToString(), "ReferenceGuid", "1"));
                // Custom guids are -(i+1), so they never clash with system guids, but they belong
                // to the slot rather than the name. Name, alias and official text are all the
                // configured name.
                PressureUnit unit = new PressureUnit(
                    -(i + 1), name,
                    name, name, factor, true);
                // A guid that points at a later custom slot finds nothing here, because that slot
                // is still null.
                unit.Reference = GetUnitByGuid(referenceGuid);
                _customs[i] = unit;
            }
        }

        public static PressureUnit[] Collection
        {
            get
            {
                List<PressureUnit> units = new List<PressureUnit>();
                units.AddRange(Systems);
                if (Customs != null && Customs.Length > 0)
                {
                    units.AddRange(Customs);
                }
                return units.ToArray();
            }
        }

        public static PressureUnit GetUnitByGuid(int guid)
        {
            foreach (PressureUnit unit in PressureUnits.Collection)
            {
                if (unit != null && unit.Guid == guid)
                { return unit; }
            }
            foreach (PressureUnit unit in _ExtendSystems)
            {
                if (unit.Guid == guid) return unit;
            }

            return null;
        }

        /// <summary>
        /// The match is case-insensitive against Name, Alias or Official, and the first unit
        /// matching any of the three wins.
        /// </summary>
        public static PressureUnit GetUnitByName(string name)
        {
            foreach (PressureUnit unit in PressureUnits.Collection)
            {
                if (name.ToUpper() == unit.Name.ToUpper() ||
                    name.ToUpper() == unit.Alias.ToUpper() ||
                    name.ToUpper() == unit.Official.ToUpper())
                { return unit; }
            }

            foreach (PressureUnit unit in _ExtendSystems)
            {
                if (name.ToUpper() == unit.Name.ToUpper() ||
                    name.ToUpper() == unit.Alias.ToUpper() ||
                    name.ToUpper() == unit.Official.ToUpper())
                { return unit; }
            }
            return null;
        }

        /// <summary>
        /// Both factors are per kPa, so value × dst/src converts through kPa in one step. For
        /// example, 2 bar to psi gives 2 × 0.1450377 / 0.01 ≈ 29.01. A null unit yields NaN.
        /// </summary>
        public static double Convert(double value, PressureUnit sourceUnit, PressureUnit destUnit)
        { 
            if (sourceUnit == null||destUnit ==null) return double.NaN;
            double srcFactor = sourceUnit.Factor;
            // A custom factor counts custom units per reference unit, so it is multiplied by the
            // reference's per-kPa factor: factor 2 over bar gives 0.02 per kPa.
            if (sourceUnit.IsCustomized)
            {
                srcFactor = sourceUnit.Reference.Factor * sourceUnit.Factor;
            }

            double dstFactor = destUnit.Factor;
            if (destUnit.IsCustomized)
            {
                dstFactor = destUnit.Reference.Factor * destUnit.Factor;
            }
            
            double result = value * (dstFactor / srcFactor );
            return result;
        }

        /// <summary>
        /// With kPa as the target, 1500 Pa gives 1500 × 1 / 1000 = 1.5.
        /// </summary>
        public static double ConverttoKPa(double value, PressureUnit sourceUnit)
        {
            return Convert(value, sourceUnit,  PressureUnits.kPa);
        }

        public static double ConvertFromKPa(double value, PressureUnit destUnit)
        {
            return Convert(value,  PressureUnits.kPa, destUnit);
        }

    }
}
