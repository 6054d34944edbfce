namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// Gives the parser for a command the device class has none for, or null.
    /// </summary>
    public delegate CommandParserHandler DispatchCommandParserHandler(byte command);
}
