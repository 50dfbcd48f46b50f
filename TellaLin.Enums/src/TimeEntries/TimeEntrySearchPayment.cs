/*
 * Payment filter for entry searches: all, paid or non-paid, numbered 0 to 2.
 */
namespace TellaLin.Enums.TimeEntries
{
    public enum TimeEntrySearchPayment
    {
        SearchAllEntries,
        PaidEntries,
        NonPaidEntries
    }
}
