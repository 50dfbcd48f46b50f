/*
 * Search time frames 0 to 11; AllEntries is 0 and the default, UserDefined is 1, Today is 11.
 */
namespace TellaLin.Enums.TimeEntries
{
    public enum TimeEntrySearchTimeFrame
    {
        AllEntries,
        UserDefined,
        CurrentWeek,
        CurrentMonth,
        CurrentYear,
        PreviousWeek,
        PreviousMonth,
        PreviousYear,
        Last30Days,
        Last3Month,
        Last6Month,
        Today
    }
}
