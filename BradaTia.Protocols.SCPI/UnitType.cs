/*
 * Kinds of physical unit. None is -1, so a zero or default value means Pressure rather than no
 * unit.
 */
namespace BradaTia.Protocols.SCPI
{
    public enum UnitType
    {
        None = -1,
        Pressure = 0,
        Voltage,
        Current,
        Resistance,
        Inductance,
        Capacitance,
        Power,
        Energy,
        Frequency,
        Second,
        Temperature,
        // The name PACE's units use.
        Volt = Voltage,
    }
}
