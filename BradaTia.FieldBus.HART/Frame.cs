namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// Frame kinds HartFrame.Parse tells apart: first by the delimiter (burst, request, response),
    /// then by the master and burst bits of the address.
    /// </summary>
    public enum Frame
    {
        IS_UNKNOWN,
        IS_BURST,
        IS_REQUEST,
        IS_RESPONSE,
        /// <summary>Burst frame to the primary master.</summary>
        IS_BTOPM,
        /// <summary>Burst frame to the secondary master.</summary>
        IS_BTOSM,
        /// <summary>Request from the primary master.</summary>
        IS_PM,
        /// <summary>Request from the secondary master.</summary>
        IS_SM,
        /// <summary>Response to the primary master.</summary>
        IS_REPM,
        /// <summary>Response to the primary master from a device in burst mode.</summary>
        IS_REPM_B,
        /// <summary>Response to the secondary master.</summary>
        IS_RESM,
        /// <summary>Response to the secondary master from a device in burst mode.</summary>
        IS_RESM_B
    }
}
