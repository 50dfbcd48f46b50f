/*
 * Three payout kinds for salary export: simple, subsequent or floating.
 */
namespace TellaLin.Enums.Configuration
{
    public enum SalaryExportType
    {
        SimplePayout = 0,

        SubsequentPayout = 1,

        FloatingPayout = 2
    }
}
