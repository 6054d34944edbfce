/*
 * Tells whether a numeric parameter is an integer or a real, with None as the zero default.
 */
namespace BradaTia.Protocols.SCPI
{
    public enum NumericSubType
    {
        None = 0,
        Integer = 1,
        Real = 2
    }
}
