/*
 * Lists the ways a host upgrade can end. The later names are aliases that share the values of
 * earlier members, so they compare equal and ToString may give either name.
 */
namespace BradaTia.Instrument.Ware
{
    /// <summary>
    /// 主机升级过程中的错误
    /// </summary>
    public enum UpdateError
    {
        None,
        PowerOffFailed,
        PowerOnFailed,
        HandshakeFailed,
        ChipEraseFailed,
        RestartTimeout,
        FileMissing,
        CRCError,
        // The names other versions' callers use.
        Succeed = None,
        PowerOffRelayFailed = PowerOffFailed,
        PowerOnRelayFailed = PowerOnFailed,
        NotReceiveStartCharacter = HandshakeFailed,
        NotReceiveVerificationCharacter = CRCError,
        FileNotExist = FileMissing
    }
}
