/*
 * Document notice stages, stepping by ten from Active to one day before.
 */
namespace TellaLin.Enums.Documents
{
    public enum DocumentState
    {
        Active = 0,
        Informed30DaysBefore = 10,
        Informed14DaysBefore = 20,
        Informed1DayBefore = 30
    }
}
