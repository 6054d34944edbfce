/*
 * Declares one delegate type that takes no arguments and returns nothing.
 */
namespace Dalrafen.Module.Pressure
{
    public delegate void OnMultiRangeModuleRangeChangedHandler();
}
