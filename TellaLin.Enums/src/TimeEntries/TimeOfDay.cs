/*
 * Three parts of a day, numbered 0 to 2 in declared order.
 */
namespace TellaLin.Enums.TimeEntries
{
    public enum TimeOfDay
    {
        Morning,
        Midday,
        Evening,
    }
}
