/*
 * Names what a time entry is used for; unset values read as Undefined.
 */
namespace TellaLin.Ralnevo.Enums
{
    public enum TimeEntryUsage
    {
        Undefined = 0,
        Start = 1,
        End = 2,
        Entrance = 3,
        Temperature = 4,
    }
}
