/*
 * Leave is counted in Days (0) or Hours (1).
 */
namespace TellaLin.Enums.Users
{
    public enum LeaveCalculation
    {
        Days,
        Hours
    }
}
