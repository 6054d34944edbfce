namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// The raw bytes a data link sends or receives.
    /// </summary>
    public delegate void OnDataBytesEventHandler(byte[] data);
}
