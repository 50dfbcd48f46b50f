/*
 * Pool sharing mode, Shared or Private, with Undefined as zero.
 */
namespace TellaLin.Enums.Projects
{
    public enum PoolType
    {
        Undefined = 0,
        Shared = 1,
        Private = 2
    }
}
