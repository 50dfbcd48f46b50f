/*
 * Lists three continued payment choices, numbered 0 to 2 in declared order.
 */
namespace TellaLin.Enums.Settings
{
    public enum ContinuedPayment
    {
        AsWorkTime,
        As13WeeksPayout,
        As6MonthsPayout
    }
}
