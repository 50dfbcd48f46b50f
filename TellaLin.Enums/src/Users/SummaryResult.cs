/*
 * Summary outcomes Ok, Forecast and Backcast, numbered 0 to 2.
 */
namespace TellaLin.Enums.Users
{
    public enum SummaryResult
    {
        Ok,
        Forecast,
        Backcast
    }
}
