/*
 * Undefined is -1, so System60 is 0 and is the default value instead of Undefined.
 */
namespace TellaLin.Enums.Settings
{
    public enum ViewingSystem
    {
        Undefined = -1,
        System60,
        System100
    }
}
