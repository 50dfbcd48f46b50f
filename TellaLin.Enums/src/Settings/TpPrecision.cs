/*
 * Precision choices 0 to 4; Undefined is 0, so it is the default value.
 */
namespace TellaLin.Enums.Settings
{
    public enum TpPrecision
    {
        Undefined,
        Second,
        Minute,
        Quarter,
        UserDefined
    }
}
