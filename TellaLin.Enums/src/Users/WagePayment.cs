/*
 * Four wage payment bases, numbered 0 to 3 in declared order.
 */
namespace TellaLin.Enums.Users
{
    public enum WagePayment
    {
        BasedOnWorkingTimeModel,
        BasedOnFixedQuotaOfHours,
        BasedOnMaxQuotaOfHours,        
        BasedOnFixedQuotaOfHoursUntilLimit,
    }
}
