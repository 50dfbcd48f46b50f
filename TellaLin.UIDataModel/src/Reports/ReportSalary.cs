/*
 * Wraps an IReportSalaryTime as a report row. The nested user DTO feeds the ReportUser base, and
 * the salary fields read through to the wrapped object on each access.
 */
using System;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Reporting;

namespace TellaLin.UIDataModel.Reports
{
    [Serializable]
    public class ReportSalary : ReportUser, IReportSalaryTime
    {
        private readonly IReportSalaryTime salary;

        /// <summary>
        /// salaryTime is dereferenced for the base call before the body runs, so a null argument
        /// throws NullReferenceException there.
        /// </summary>
        public ReportSalary(IReportSalaryTime salaryTime)
            : base(salaryTime.User)
        {
            salary = salaryTime;
        }

        ReportUserDto IReportSalaryTime.User => salary.User;

        public DateTime ReportedDate => salary.ReportedDate;

        public SalaryType SalaryType => salary.SalaryType;

        public double? HourlyWage => salary.HourlyWage;

        public string CostCenter => salary.CostCenter;

        public string BookingAccount => salary.BookingAccount;

        public double Time => salary.Time;
    }
}
