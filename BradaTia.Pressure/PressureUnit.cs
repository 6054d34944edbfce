using System;

namespace BradaTia.Pressure
{
    /// <summary>
    /// A pressure unit. Guid is its number (system units positive, custom units negative);
    /// Factor is how many of the unit make 1 kPa. A customized unit counts Factor times its
    /// Reference unit.
    /// </summary>
    public class PressureUnit
    {
        public PressureUnit(int guid, string name, string alias, string official, double factor)
            : this(guid, name, alias, official, factor, false)
        {
        }

        public PressureUnit(int guid, string name, string alias, string official, double factor, bool isCustomized)
        {
            Guid = guid;
            Name = name;
            Alias = alias;
            Official = official;
            Factor = factor;
            IsCustomized = isCustomized;
            Enabled = true;
        }

        public int Guid { get; private set; }
        public string Name { get; set; }
        public string Alias { get; private set; }
        public string Official { get; private set; }
        public double Factor { get; set; }
        public bool IsCustomized { get; private set; }
        public PressureUnit Reference { get; set; }

        /// <summary>False where a dialog offers the unit but it cannot be chosen.</summary>
        public bool Enabled { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
