using System;
using BradaTia.FieldBus.HART.Common.Unit;

namespace BradaTia.FieldBus.HART.Common
{
    /// <summary>
    /// An engineering unit of the HART unit table: its code, the short name shown, an upper-case
    /// alias and the official name. Units of one kind convert into each other.
    /// </summary>
    public abstract class HUnit
    {
        private byte _Code;
        private string _Name;
        private string _Alias;
        private string _Official;

        protected HUnit(byte code, string name, string alias, string official)
        {
            _Code = code;
            _Name = name;
            _Alias = alias;
            _Official = official;
        }

        public byte Code
        {
            get { return _Code; }
        }

        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// The value in destUnit; NaN when destUnit is of another kind.
        /// </summary>
        public abstract double Convert(double sourceValue, HUnit destUnit);

        /// <summary>
        /// Searches the pressure and the temperature units; null for an unknown code.
        /// </summary>
        public static HUnit GetUnitByCode(byte code)
        {
            HUnit unit = HPressureUnit.GetUnitByCode(code);
            return unit != null ? unit : HTempUnit.GetUnitByCode(code);
        }

        /// <summary>
        /// Searches the pressure and the temperature units by name or alias; null when none fits.
        /// </summary>
        public static HUnit GetUnitByName(string name)
        {
            HUnit unit = HPressureUnit.GetUnitByName(name);
            return unit != null ? unit : HTempUnit.GetUnitByName(name);
        }

        protected static HUnit GetUnitByCode(byte code, HUnit[] units)
        {
            foreach (HUnit unit in units) if (unit.Code == code) return unit;
            return null;
        }

        /// <summary>
        /// The name must match exactly, the alias in any case.
        /// </summary>
        protected static HUnit GetUnitByName(string name, HUnit[] units)
        {
            foreach (HUnit unit in units)
            {
                if (unit.Name == name || string.Equals(unit._Alias, name, StringComparison.OrdinalIgnoreCase))
                    return unit;
            }
            return null;
        }
    }
}
