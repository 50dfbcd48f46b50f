/*
 * Marks whether something applies to all or only selected ones; unset reads Undefined.
 */
namespace TellaLin.Ralnevo.Enums
{
    public enum ValidFor
    {
        Undefined = 0,
        ValidForAll = 1,
        ValidForSelected = 2,
    }
}
