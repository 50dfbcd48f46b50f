/*
 * Two ways to treat overnight entries: Split is 0 and Merge is 1.
 */
namespace TellaLin.Enums.TimeEntries
{
    public enum OvernightEntries
    {
        Split,
        Merge
    }
}
