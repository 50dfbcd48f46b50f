/*
 * Three recording modes, numbered 0, 1 and 2 in declared order.
 */
namespace TellaLin.Enums.Settings
{
    public enum RecordingMode
    {
        Complex,
        Simple,
        Orwell
    }
}
