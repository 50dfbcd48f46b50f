/*
 * Product lines, with Undefined at zero so an unset value can be recognised.
 */
namespace TellaLin.Enums.Core
{
    public enum ProductLine
    {
        Undefined = 0,
        TellaLinPro = 1,
        TellaLinOne = 2,
        TellaLinTen = 3
    }
}
