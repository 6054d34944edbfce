namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// Reads the data of one reply into the device's cached values.
    /// </summary>
    public delegate HartError CommandParserHandler(HartFrame rcvFrame);
}
