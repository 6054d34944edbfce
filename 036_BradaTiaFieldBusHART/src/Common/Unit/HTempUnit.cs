using System;

namespace BradaTia.FieldBus.HART.Common.Unit
{
    public class HTempUnit : HUnit
    {
        public delegate double ConvertFromCelsiusHandler(Double celsius);
        public delegate double ConvertToCelsiusHandler(Double tempValue);

        public ConvertFromCelsiusHandler ConvertFromeCelsiusHandle = null;
        public ConvertToCelsiusHandler ConvertToCelsiusHandle = null;
        
        public HTempUnit(byte code, string name, string alias, string offical, ConvertFromCelsiusHandler convertFrom, ConvertToCelsiusHandler convertTo)
            : base(code, name, alias, offical)
        {
            ConvertFromeCelsiusHandle = convertFrom;
            ConvertToCelsiusHandle = convertTo;
        }

        /// <summary>
        /// The name doubles as alias and official name, and both conversion handlers stay null.
        /// </summary>
        public HTempUnit(byte code, string name)
            : base(code, name, name, name)
        {
        }

        /// <summary>
        /// A unit of another kind gives NaN rather than throwing.
        /// </summary>
        public override double Convert(double source, HUnit destUnit)
        {
            if (destUnit is HTempUnit)
            {
                // Every temperature destination yields 0.0; the Celsius handlers are not called
                // here.
                return 0.0;
            }
            else
                return double.NaN;
        }

        /// <summary>
        /// Both lookups below search only this array.
        /// </summary>
        static HTempUnit[] UnitCollection = new HTempUnit[]
        {
        };

        public static HUnit GetUnitByCode(byte code)
        {
            return GetUnitByCode(code, HTempUnit.UnitCollection);
        }

        public static HUnit GetUnitByName(string name)
        {
            return GetUnitByName(name, HTempUnit.UnitCollection);
        }
    }
}
