/*
 * Time limit rule: no restriction, the target time, or a self-defined value.
 */
namespace TellaLin.Enums.Projects
{
    public enum TimeRestriction
    {
        NoRestriction = 0,
        TargetTime = 1,
        SelfDefined = 2
    }
}
