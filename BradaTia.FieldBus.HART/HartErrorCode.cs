namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// The kind of a HartError.
    /// </summary>
    public enum HartErrorCode
    {
        NoError = 0,
        /// <summary>The data link is missing or not open.</summary>
        DatalinkNotReady,
        /// <summary>No reply came.</summary>
        NoResponse,
        /// <summary>The reply bytes hold no valid frame for the request.</summary>
        FrameParse,
        /// <summary>No burst frame came.</summary>
        NoBurstFrame,
        /// <summary>The device is not identified, or the reply is from a device nobody knows.</summary>
        UnexpectedDevice,
        /// <summary>The reply data could not be read.</summary>
        CommandParse,
        /// <summary>The device saw a garbled request (status byte 0, bit 7 set).</summary>
        CommunicationError,
        /// <summary>The device answered with a non-zero response code.</summary>
        CommandError,
        /// <summary>Response code 32: the device is busy.</summary>
        DeviceBusy,
        /// <summary>Response code 64: the device has no such command.</summary>
        NoDevice_Or_InValidCmd,
        /// <summary>The name another version gives CommunicationError.</summary>
        CommunicationFailure = CommunicationError
    }
}
