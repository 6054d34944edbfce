/*
 * Maps a pressure type written as a letter code or as a digit string to PressureType by scanning a
 * fixed table that pairs each type with both spellings; text that matches no entry falls back to
 * G.
 */
using System;

namespace BradaTia.Pressure
{
    public class PressureTypeConverter
    {
        static PressureTypeDict[] dicts = new PressureTypeDict[]
        {
            new PressureTypeDict(PressureType.G ,"G","0"),
            new PressureTypeDict(PressureType.A ,"A","1"),
            new PressureTypeDict(PressureType.D ,"D","2"),
            new PressureTypeDict(PressureType.S ,"S","3"),
        };

        public static PressureType Convert(string value)
        {
            for (int i = 0; i < dicts.Length; i++)
            {
                // Comparison is ordinal and case-sensitive, so "a" matches nothing and falls back
                // to G; a null value throws here because Equals is called on it.
                if (value.Equals(dicts[i].Name)
                    || value.Equals(dicts[i].Value))
                {
                    return dicts[i].Type;
                }
            }
            return PressureType.G;
        }

    }

    class PressureTypeDict
    {
        public PressureType Type;
        public string Name;
        public string Value;

        public PressureTypeDict(PressureType type, string name, string value)
        {
            this.Type = type;
            this.Name = name;
            this.Value = value;
        }
    }
}
