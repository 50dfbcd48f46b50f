/*
 * Group kinds: Team, Department or Branch, with Undefined as zero.
 */
namespace TellaLin.Enums.Groups
{
    public enum GroupType
    {
        Undefined = 0,
        Team = 1,
        Department = 2,
        Branch = 3
    }
}
