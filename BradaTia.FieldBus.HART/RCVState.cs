namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// The field of a frame HartFrame.Parse is reading, in the order the fields arrive.
    /// </summary>
    public enum RCVState
    {
        RCV_PRE,
        RCV_START,
        RCV_ADDR,
        RCV_EXPBYTES,
        RCV_CMD,
        RCV_BCNT,
        RCV_STATE,
        RCV_DATA,
        RCV_CHK
    }
}
