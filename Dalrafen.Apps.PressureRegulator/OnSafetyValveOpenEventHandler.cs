/*
 * Declares a callback signature that receives the current pressure as a float.
 */
namespace Dalrafen.Apps.PressureRegulator
{
    public delegate void OnSafetyValveOpenEventHandler(float CurrentPressure);
}
