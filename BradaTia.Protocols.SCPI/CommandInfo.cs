namespace BradaTia.Protocols.SCPI
{
    /// <summary>
    /// One command of a line as the handler gets it: the header and parameter text as received,
    /// one numeric suffix for each "#" of the pattern (1 where the line gives none) and one
    /// parameter for each parameter of the pattern.
    /// </summary>
    public class CommandInfo
    {
        public string HeaderPart = string.Empty;
        public string ParamPart = string.Empty;
        public int[] NumericSuffix = new int[0];
        public ParameterInfo[] ParamInfo = new ParameterInfo[0];
    }

    /// <summary>
    /// A parameter's value and the type of the alternative it matched: a literal word comes as
    /// registered (Character), a Boolean as "1" or "0", a quoted string with its quotes, a number
    /// with a registered unit converted to the base unit, MINimum and MAXimum as "MIN" and "MAX".
    /// An optional parameter the line leaves out is "" of type None.
    /// </summary>
    public class ParameterInfo
    {
        public ParameterInfo(string value, ParameterType type)
        {
            Value = value;
            Type = type;
        }

        public string Value { get; set; }
        public ParameterType Type { get; private set; }
    }
}
