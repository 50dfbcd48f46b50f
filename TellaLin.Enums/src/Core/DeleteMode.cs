/*
 * Selects physical or logical deletion; Physical is the zero default.
 */
namespace TellaLin.Enums.Core
{
    public enum DeleteMode
    {
        Physical = 0,
        Logical = 1
    }
}
