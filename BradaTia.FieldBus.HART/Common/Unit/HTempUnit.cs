/*
 * Temperature units for HART that convert values by passing them through degrees Celsius. Each
 * unit holds one delegate into Celsius and one out of it, so any pair of units converts with two
 * calls. A static table holds the four standard units, and the static lookups pass that table to
 * base-class search helpers.
 */
using System;

namespace BradaTia.FieldBus.HART.Common.Unit
{
    public class HTempUnit : HUnit
    {
        public delegate double ConvertFromCelsiusHandler(Double celsius);
        public delegate double ConvertToCelsiusHandler(Double tempValue);

        /// <summary>
        /// Maps a Celsius value into this unit; Convert calls it on the destination unit.
        /// </summary>
        public ConvertFromCelsiusHandler ConvertFromeCelsiusHandle = null;
        public ConvertToCelsiusHandler ConvertToCelsiusHandle = null;
        
        /// <summary>
        /// The two handlers should be inverses of each other, so converting a unit to itself
        /// returns the input.
        /// </summary>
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
            // Example: 100 °F to K gives (100 − 32) / 1.8 = 37.78 °C, then 37.78 + 273.15 = 310.93
            // K.
            if (destUnit is HTempUnit)
            {
                // Through degrees Celsius.
                return ((HTempUnit)destUnit).ConvertFromeCelsiusHandle(ConvertToCelsiusHandle(source));
            }
            else
                return double.NaN;
        }

        /// <summary>
        /// Both lookups below search only this array.
        /// </summary>
        static HTempUnit[] UnitCollection = new HTempUnit[]
        {
            new HTempUnit(32, "°C", "DEGC", "degrees Celsius", c => c, t => t),
            new HTempUnit(33, "°F", "DEGF", "degrees Fahrenheit", c => c * 1.8 + 32, t => (t - 32) / 1.8),
            new HTempUnit(34, "°R", "DEGR", "degrees Rankine", c => (c + 273.15) * 1.8, t => t / 1.8 - 273.15),
            new HTempUnit(35, "K", "K", "Kelvin", c => c + 273.15, t => t - 273.15),
        };

        public static HUnit GetUnitByCode(byte code)
        {
            // Only the four units in UnitCollection can be found here.
            return GetUnitByCode(code, HTempUnit.UnitCollection);
        }

        public static HUnit GetUnitByName(string name)
        {
            return GetUnitByName(name, HTempUnit.UnitCollection);
        }
    }
}
