/*
 * Time frame filters 0 to 7; numbers differ from the search time frames (CurrentMonth is 2 versus
 * 3).
 */
namespace TellaLin.Enums.Users
{
    public enum TimeFrameFiltering
    {
        AllEntries,
        UserDefined,
        CurrentMonth,
        CurrentYear,
        PreviousMonth,
        PreviousYear,
        Last3Month,
        Last6Month
    }
}
