/*
 * Declares choice sets for travel, run and step modes, numbered step parameter slots, and a
 * delegate that receives a StepParameter.
 */
namespace Dalrafen.Apps.AutoStep
{
    public enum travelMode
    {
        oneway,
        roundTrip
    }
    public enum runMode
    {
        A,
        M
    }
    public delegate void OnSetPointDisplayEventHander(StepParameter sender);
    public enum stepMode
    {
        percent,
        point,
        unit,
        custom
    }

    public enum stepParameter_backUp
    {
        /// <summary>
        /// Numbering starts at 1, so the default 0 matches no member.
        /// </summary>
        StepParameter = 1,
        StepParameter1 = 2,
        StepParameter2 = 3,
        StepParameter3 = 4,
        StepParameter4 = 5
    }
}
