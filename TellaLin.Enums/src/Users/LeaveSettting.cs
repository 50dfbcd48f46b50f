/*
 * Two leave settings: TakeAsOffset is 0 and TakeAsStatic is 1.
 */
namespace TellaLin.Enums.Users
{
    public enum LeaveSettting
    {
        TakeAsOffset,
        TakeAsStatic
    }
}
