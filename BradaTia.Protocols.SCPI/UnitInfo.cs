namespace BradaTia.Protocols.SCPI
{
    /// <summary>
    /// A unit suffix a numeric parameter may carry: a value in Name times Factor is the value in
    /// BaseName, so "250mv" with ("mv", "v", 0.001) reaches the handler as 0.25.
    /// </summary>
    public class UnitInfo
    {
        public UnitInfo(UnitType type, string name, string baseName, double factor)
        {
            Type = type;
            Name = name;
            BaseName = baseName;
            Factor = factor;
        }

        public UnitType Type { get; private set; }
        public string Name { get; private set; }
        public string BaseName { get; private set; }
        public double Factor { get; private set; }
    }
}
