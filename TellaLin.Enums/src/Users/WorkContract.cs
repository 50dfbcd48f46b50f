/*
 * Four contract kinds, from Employee as 0 through Shiftworker as 3.
 */
namespace TellaLin.Enums.Users
{
    public enum WorkContract
    {
        Employee,
        Freelancer,
        Wageworker,
        Shiftworker
    }
}
