/*
 * Lists the test stages: two leakage stages and the high- and low-pressure stages.
 */
namespace Dalrafen.Apps.PressureRegulator
{
    public enum TestStage
    {
        Leakage,
        OnLeakage,
        HighPressure,
        LowPressure,
    }
}
