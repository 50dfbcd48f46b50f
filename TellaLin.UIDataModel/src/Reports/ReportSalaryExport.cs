using System;
using TellaLin.Core.Services.ReportingService.Dto;

namespace TellaLin.UIDataModel.Reports {
    /// <summary>
    /// Report entity for the salary export settings.
    /// </summary>
    [Serializable]
    public class ReportSalaryExport :
        ReportEntity,
        IReportSalaryExport {
        private IReportSalaryExport salary;

        /// <summary>
        /// Instances made with this constructor have no wrapped settings; every property then
        /// throws on access until another instance is used.
        /// </summary>
        public ReportSalaryExport() {}

        public ReportSalaryExport(IReportSalaryExport salaryExport)
        {
            salary = salaryExport;
        }

        public override Guid Id => salary.Id;

        /// <summary>
        /// The night-shift and Saturday values are passed through unchanged and may be null when
        /// not configured.
        /// </summary>
        public Double? NightShiftStartTime => salary.NightShiftStartTime;

        public Double? NightShiftEndTime1 => salary.NightShiftEndTime1;

        public Double? NightShiftEndTime2 => salary.NightShiftEndTime2;

        public Double? SaturdaySplitTime => salary.SaturdaySplitTime;

        /// <summary>
        /// Lohnartennummer Feste Geldbeträge (Monat) (LA-Nummer)
        /// </summary>
        public string FixedSalaryTypeNo => salary.FixedSalaryTypeNo;

        /// <summary>
        /// Lohnartennummer Temporär (LA-Nummer)
        /// </summary>
        public string TemporaryHourlyWageTypeNo => salary.TemporaryHourlyWageTypeNo;

        /// <summary>
        /// Lohnartennummer Stundenbasis (LA-Nummer)
        /// </summary>
        public string HourlyWageTypeNo => salary.HourlyWageTypeNo;

        /// <summary>
        /// Lohnartennummer Krank (LA-Nummer)
        /// </summary>
        public string SicknessTypeNo => salary.SicknessTypeNo;

        /// <summary>
        /// Lohnartennummer Urlaub (LA-Nummer)
        /// </summary>
        public string LeaveTypeNo => salary.LeaveTypeNo;

        /// <summary>
        /// Lohnartennummer Sonderurlaub (LA-Nummer)
        /// </summary>
        public string SpecialLeaveTypeNo => salary.SpecialLeaveTypeNo;

        /// <summary>
        /// Lohnartennummer Überstunden bezahlt
        /// </summary>
        public string PaidOvertimeTypeNo => salary.PaidOvertimeTypeNo;

        /// <summary>
        /// Lohnartennummer Feiertag bezahlt  (LA-Nummer)
        /// </summary>
        public string PaidOfficialBankHolidayTypeNo => salary.PaidOfficialBankHolidayTypeNo;

        /// <summary>
        /// Lohnartennummer Feiertag unbezahlt  (LA-Nummer)
        /// </summary>
        public string OfficialBankHolidayTypeNo => salary.OfficialBankHolidayTypeNo;

        /// <summary>
        /// Lohnartennummer Samstagsarbeit Vormittag (LA-Nummer)
        /// </summary>
        public string SaturdayWorkAmTypeNo => salary.SaturdayWorkAmTypeNo;

        /// <summary>
        /// Lohnartennummer Samstagsarbeit Nachmittag (LA-Nummer)
        /// </summary>
        public string SaturdayWorkPmTypeNo => salary.SaturdayWorkPmTypeNo;

        /// <summary>
        /// Lohnartennummer Sonntagsarbeit (LA-Nummer)
        /// </summary>
        public string SundayWorkTypeNo => salary.SundayWorkTypeNo;

        /// <summary>
        /// Lohnartennummer Nachtarbeit (LA-Nummer)
        /// </summary>
        public string NightShiftTypeNo => salary.NightShiftTypeNo;

        /// <summary>
        /// Lohnartennummer Nachtarbeit Kern (LA-Nummer)
        /// </summary>
        public string NightShiftCoreTypeNo => salary.NightShiftCoreTypeNo;

        /// <summary>
        /// Lohnartennummer Überstunden (LA-Nummer)
        /// </summary>
        public string OvertimeTypeNo => salary.OvertimeTypeNo;

        /// <summary>
        /// Lohnartennummer Rufbereitschaft (LA-Nummer)
        /// </summary>
        public string OnCallServiceTypeNo => salary.OnCallServiceTypeNo;

        /// <summary>
        /// Lohnartennummer Kurzarbeit (LA-Nummer)
        /// </summary>
        public string ShortTimeWorkTypeNo => salary.ShortTimeWorkTypeNo;
    }
}
