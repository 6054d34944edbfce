namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// Which master a frame comes from or goes to: bit 7 of the first address byte.
    /// </summary>
    public enum MasterType
    {
        Secondary = 0,
        Primary = 1
    }
}
