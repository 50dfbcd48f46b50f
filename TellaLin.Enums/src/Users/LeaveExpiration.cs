/*
 * Expiration choices: Instantly is 0, each EndOf value equals its month number (EndOfMarch is 3),
 * and Never is 13.
 */
namespace TellaLin.Enums.Users
{
    public enum LeaveExpiration
    {
        Instantly,
        EndOfJanuary,
        EndOfFebruary,
        EndOfMarch,
        EndOfApril,
        EndOfMay,
        EndOfJune,
        EndOfJuly,
        EndOfAugust,
        EndOfSeptember,
        EndOfOctober,
        EndOfNovember,
        EndOfDecember,
        Never
    }
}
