/*
 * Describes a measurement unit by a numeric id and three text names, with an enable flag that
 * starts true. Static helpers scan an array in order to find a unit by id or by any of its names,
 * ignoring case, and conversion is a virtual hook that subclasses override.
 */
using System;

namespace BradaTia.FieldBus.Profibus.Common
{
    public class PAUnit
    {
        private ushort id;
        private string name;
        private string alias;
        private string official;

        public ushort Id { get { return this.id; } }
        public string Name { get { return this.name; } }
        public string Alias { get { return this.alias; } }
        public string Official { get { return this.official; } }
        public bool Enabled { get { return this._Enabled; } set { this._Enabled = value; } }

        bool _Enabled = true;

        private PAUnit() { }
        public PAUnit(ushort id, string name, string alias, string official)
        {
            this.id = id;
            this.name = name;
            this.alias = alias;
            this.official = official;
        }

        /// <summary>
        /// The base version gives NaN for every input, so only subclasses produce real conversions.
        /// </summary>
        public virtual double Convert(double source, PAUnit destUnit) { return double.NaN; }

        /// <summary>
        /// The first match in array order wins, and an empty array or no match gives null.
        /// </summary>
        public static PAUnit GetUnitById(UInt16 id, PAUnit[] unitCollection)
        {
            foreach (PAUnit unit in unitCollection)
            {
                if (unit.Id == id)
                    return unit;
            }
            return null;
        }
        public static PAUnit GetUnitByName(string name, PAUnit[] unitCollection)
        {
            foreach (PAUnit unit in unitCollection)
            {
                // A unit matches if the upper-cased name equals its Name, Alias or Official, so
                // "kpa" finds a unit whose alias is "KPa".
                if (name.ToUpper() == unit.Name.ToUpper() || name.ToUpper() == unit.Alias.ToUpper() || name.ToUpper() == unit.Official.ToUpper())
                    return unit;
            }
            return null;
        }
    }
}
