/*
 * Salary export settings: one SalaryExportType plus seventeen numbers kept as strings, one for
 * each kind of pay or time that is exported.
 */
using TellaLin.Enums.Configuration;

namespace TellaLin.Dao.Settings
{
    public interface ISalaryExport
    {
        SalaryExportType ExportType { get; set; }
        string FixedSalaryTypeNo { get; set; }
        string TemporaryHourlyWageTypeNo { get; set; }
        string HourlyWageTypeNo { get; set; }
        string SicknessTypeNo { get; set; }
        string LeaveTypeNo { get; set; }
        string SpecialLeaveTypeNo { get; set; }
        string PaidOvertimeTypeNo { get; set; }
        string PaidOfficialBankHolidayTypeNo { get; set; }
        string OfficialBankHolidayTypeNo { get; set; }
        /// <summary>
        /// Saturday work has two separate numbers, an AM one and a PM one.
        /// </summary>
        string SaturdayWorkAmTypeNo { get; set; }
        string SaturdayWorkPmTypeNo { get; set; }
        string SundayWorkTypeNo { get; set; }
        /// <summary>
        /// Night shift also has two numbers, a plain one and a core one.
        /// </summary>
        string NightShiftTypeNo { get; set; }
        string NightShiftCoreTypeNo { get; set; }
        string OvertimeTypeNo { get; set; }
        string OnCallServiceTypeNo { get; set; }
        string ShortTimeWorkTypeNo { get; set; }
    }
}
