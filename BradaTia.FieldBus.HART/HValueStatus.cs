namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// How far a cached device value can be trusted.
    /// </summary>
    public enum HValueStatus
    {
        /// <summary>Not read yet, or to be read again.</summary>
        Initial = 0,
        /// <summary>Set from a reply of the device.</summary>
        Good,
        /// <summary>A write of it is on its way or failed.</summary>
        Bad
    }
}
