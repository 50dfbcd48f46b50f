/*
 * Sync directions valued as powers of two, with Undefined at zero.
 */
namespace TellaLin.Enums.Customers
{
    public enum SyncTimeSheetFlags
    {
        Undefined = 0,
        None = 1,
        SyncToSender = 2,
        SyncToReceiver = 4
    }
}
