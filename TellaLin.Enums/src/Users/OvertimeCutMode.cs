/*
 * None is -1, so Monthly is 0 and is the default value.
 */
namespace TellaLin.Enums.Users
{
    public enum OvertimeCutMode
    {
        None = -1,
        Monthly,
        Cumulative
    }
}
