namespace BradaTia.Protocols.SCPI
{
    /// <summary>
    /// Values follow declaration order (0 to 3), so reordering changes any stored or compared
    /// number.
    /// </summary>
    public enum ErrorType
    {
        CommandError,
        ExecutionError,
        DeviceSpecificError,
        QueryError,
        // The name the apps use.
        Command = CommandError,
    }
}
