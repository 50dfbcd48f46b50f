/*
 * Abstract base for the salary export settings: the export type plus one wage type number string
 * per kind of paid time, such as fixed salary, hourly wages, sickness, leave, bank holidays,
 * weekend and night work, overtime, on-call service and short-time work. Because it is abstract,
 * it is used through derived classes such as GlobalSalaryExportStub.
 */
using TellaLin.Enums.Configuration;

namespace TellaLin.Dao.Settings
{
    public abstract class SalaryExportStub : ISalaryExport
    {
        public SalaryExportType ExportType { get; set; }
        public string FixedSalaryTypeNo { get; set; }
        public string TemporaryHourlyWageTypeNo { get; set; }
        public string HourlyWageTypeNo { get; set; }
        public string SicknessTypeNo { get; set; }
        public string LeaveTypeNo { get; set; }
        public string SpecialLeaveTypeNo { get; set; }
        public string PaidOvertimeTypeNo { get; set; }
        public string PaidOfficialBankHolidayTypeNo { get; set; }
        public string OfficialBankHolidayTypeNo { get; set; }
        public string SaturdayWorkAmTypeNo { get; set; }
        public string SaturdayWorkPmTypeNo { get; set; }
        public string SundayWorkTypeNo { get; set; }
        public string NightShiftTypeNo { get; set; }
        public string NightShiftCoreTypeNo { get; set; }
        public string OvertimeTypeNo { get; set; }
        public string OnCallServiceTypeNo { get; set; }
        public string ShortTimeWorkTypeNo { get; set; }
    }
}
