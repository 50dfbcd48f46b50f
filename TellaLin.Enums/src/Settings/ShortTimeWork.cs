/*
 * Two short-time work choices: PerDay is 0 and PerMonth is 1.
 */
namespace TellaLin.Enums.Settings
{
    public enum ShortTimeWork
    {
        PerDay,
        PerMonth
    }
}
