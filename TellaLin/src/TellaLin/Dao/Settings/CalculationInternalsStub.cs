/*
 * Settable implementation of ICalculationInternals that carries the calculation settings: payout
 * rules for leave, sickness and bank holidays, night shift and Saturday split times, daily and
 * monthly overtime surcharges with optional start values, short-time work and overnight entry
 * handling. It holds no logic of its own, and CalculationInternalsHelper reads
 * OverbookingIsAllowedSince from it.
 */
using System;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.Settings
{
    public class CalculationInternalsStub : ICalculationInternals
    {
        public ContinuedPayment LeavePayoutCalculation { get; set; }
        public ContinuedPayment SickPayoutCalculation { get; set; }
        public ContinuedPayment BankHolidayPayoutCalculation { get; set; }
        public bool ProhibitPaymentBelowRegularTime { get; set; }
        public bool IsDataPreview { get; set; }
        public TimeSpan NightShiftStartTime { get; set; }
        public TimeSpan NightShiftEndTime1 { get; set; }
        public TimeSpan NightShiftEndTime2 { get; set; }
        public DateTime? OverbookingIsAllowedSince { get; set; }
        public TimeSpan SaturdaySplitTime { get; set; }
        public OvertimeSurcharge DailyOvertimeSurcharge { get; set; }
        public double? DailyOvertimeSurchargeStart { get; set; }
        public OvertimeSurcharge MonthlyOvertimeSurcharge { get; set; }
        public double? MonthlyOvertimeSurchargeStart { get; set; }
        public ShortTimeWork ShortTimeWork { get; set; }
        public OvernightEntries OvernightEntries { get; set; }
    }
}
