/*
 * Three overtime surcharge choices, numbered 0 to 2 in declared order.
 */
namespace TellaLin.Enums.Settings
{
    public enum OvertimeSurcharge
    {
        OvertimeGetsNotSurcharged,
        OvertimeGetsSurchargedAfterWorkingTimeModel,
        OvertimeGetsSurchargedAfterDefinedTime
    }
}
