/*
 * Who a project is available to: all, selected, or none.
 */
namespace TellaLin.Enums.Projects
{
    public enum ProjectAvailability
    {
        AvailableForAll = 0,
        AvailableForSelected = 1,
        AvailableForNone = 2
    }
}
