/*
 * Role a group member holds, Member or Assistant, with Undefined as zero.
 */
namespace TellaLin.Enums.Groups
{
    public enum GroupMemberType
    {
        Undefined = 0,
        Member = 1,
        Assistant = 2
    }
}
