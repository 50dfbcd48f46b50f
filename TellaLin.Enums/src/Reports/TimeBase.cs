/*
 * Reporting period, Daily, Weekly or Monthly, with Undefined as zero.
 */
namespace TellaLin.Enums.Reports
{
    public enum TimeBase
    {
        Undefined = 0,
        Daily = 1,
        Weekly = 2,
        Monthly = 3
    }
}
