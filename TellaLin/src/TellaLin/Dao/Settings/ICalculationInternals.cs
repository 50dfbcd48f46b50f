/*
 * Read-write calculation settings: ContinuedPayment choices for three kinds of absence, boolean
 * switches, several times of day held as TimeSpan, and a surcharge kind with an optional start
 * value for both daily and monthly overtime.
 */
using System;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.Settings
{
    public interface ICalculationInternals
    {
        ContinuedPayment LeavePayoutCalculation { get; set; }
        ContinuedPayment SickPayoutCalculation { get; set; }
        ContinuedPayment BankHolidayPayoutCalculation { get; set; }
        bool ProhibitPaymentBelowRegularTime { get; set; }
        bool IsDataPreview { get; set; }
        TimeSpan NightShiftStartTime { get; set; }
        TimeSpan NightShiftEndTime1 { get; set; }
        TimeSpan NightShiftEndTime2 { get; set; }
        /// <summary>
        /// Nullable, so this date can be left unset.
        /// </summary>
        DateTime? OverbookingIsAllowedSince { get; set; }
        TimeSpan SaturdaySplitTime { get; set; }
        OvertimeSurcharge DailyOvertimeSurcharge { get; set; }
        /// <summary>
        /// Nullable, so the start can be left unset while the surcharge kind above still holds a
        /// value.
        /// </summary>
        double? DailyOvertimeSurchargeStart { get; set; }
        OvertimeSurcharge MonthlyOvertimeSurcharge { get; set; }
        double? MonthlyOvertimeSurchargeStart { get; set; }
        ShortTimeWork ShortTimeWork { get; set; }
        OvernightEntries OvernightEntries { get; set; }
    }
}
