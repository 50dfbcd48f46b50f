/*
 * Save outcomes: NotSaved is -1, Ok is 0, and BreakEnforced and EmptyBreakEntry are positive.
 */
namespace TellaLin.Enums.TimeEntries
{
    public enum TimeEntrySaveResult
    {
        NotSaved = -1,
        Ok = 0,
        BreakEnforced = 1,
        EmptyBreakEntry = 2
    }
}
