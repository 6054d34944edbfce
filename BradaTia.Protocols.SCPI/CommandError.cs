namespace BradaTia.Protocols.SCPI
{
    /// <summary>
    /// The -100 block: errors the listener finds in a command line before any handler runs. Each
    /// value is the reported error number itself.
    /// </summary>
    public enum CommandError
    {
        Data_type_error=-104,
        Parameter_not_allowed=-108,
        Missing_parameter=-109,
        Undefined_header=-113,
        Header_suffix_out_of_range=-114
    }
}
