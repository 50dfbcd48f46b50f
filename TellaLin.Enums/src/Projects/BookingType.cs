/*
 * Booking kinds, Timed or by Duration, with Undefined as zero.
 */
namespace TellaLin.Enums.Projects
{
    public enum BookingType
    {
        Undefined = 0,
        Timed = 1,
        Duration = 2
    }
}
