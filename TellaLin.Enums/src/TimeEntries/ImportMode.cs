/*
 * Three import modes, numbered 0 to 2 in declared order.
 */
namespace TellaLin.Enums.TimeEntries
{
    public enum ImportMode
    {
        Create,
        CreateTasks,
        Update
    }
}
