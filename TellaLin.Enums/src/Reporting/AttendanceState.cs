/*
 * Attendance colour codes from Green to Red, with Undefined as zero.
 */
namespace TellaLin.Enums.Reporting
{
    public enum AttendanceState
    {
        Undefined = 0,
        Green = 1,
        Blue = 2,
        Black = 3,
        Gray = 4,
        Yellow = 5,
        Red = 6
    }
}
