/*
 * Carry-forward choices: Never is 0, so each month's value equals its month number, for example
 * BeginOfMarch is 3.
 */
namespace TellaLin.Enums.Users
{
    public enum LeaveCarryForward
    {
        Never,
        BeginOfJanuary,
        BeginOfFebruary,
        BeginOfMarch,
        BeginOfApril,
        BeginOfMay,
        BeginOfJune,
        BeginOfJuly,
        BeginOfAugust,
        BeginOfSeptember,
        BeginOfOctober,
        BeginOfNovember,
        BeginOfDecember
    }
}
