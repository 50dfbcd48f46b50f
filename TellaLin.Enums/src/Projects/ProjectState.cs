/*
 * Project status as traffic-light colours, with Calculated at zero before Green, Yellow and Red.
 */
namespace TellaLin.Enums.Projects
{
    public enum ProjectState
    {
        Calculated = 0,

        Green = 1,

        Yellow = 2,

        Red = 3
    }
}
