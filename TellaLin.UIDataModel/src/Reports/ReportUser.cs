/*
 * Wraps a report user from the reporting service and exposes it again as IReportUser, adding the
 * members inherited from ReportEntity. Each property reads straight through to the wrapped object
 * on every access, so nothing is cached and values follow that object's current state. Obsolete
 * properties map older names onto current ones. The night shift, Saturday and wage type members
 * reach salary export data by casting the wrapped object to IReportSalaryExport.
 */
using System;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.CustomFieldService;
using TellaLin.Enums.Users;

namespace TellaLin.UIDataModel.Reports
{
   /// <summary>
   /// The wrapped user is held in an instance field, so binary serialization of this object also
   /// needs the wrapped object's runtime type to be serializable.
   /// </summary>
   [Serializable]
   public class ReportUser : ReportEntity, IReportUser
   {
      private readonly IReportUser user;

      /// <summary>
      /// Leaves the wrapped user null, so any property read on an instance made this way throws a
      /// NullReferenceException.
      /// </summary>
      public ReportUser()
      {
      }

      /// <summary>
      /// There is no null check here. Passing null defers the failure to the first property read.
      /// </summary>
      public ReportUser(IReportUser coveredUser)
      {
         user = coveredUser;
      }

      /// <summary>
      /// Overrides the base Id with the wrapped user's Id. UserId is forwarded on its own, so each
      /// returns whatever the wrapped object gives for it.
      /// </summary>
      public override Guid Id => user.Id;

      public Guid UserId => user.UserId;

      public string LogonName => user.LogonName;

      public UserRights Rights => user.Rights;

      public OvertimeCutMode DefaultOvertimeCutMode => user.DefaultOvertimeCutMode;

      public bool DefaultIsPaidOvertimeCalculated => user.DefaultIsPaidOvertimeCalculated;

      public DateTime DefaultBeginOfWork => user.DefaultBeginOfWork;

      /// <summary>
      /// Nullable values such as this one are passed on as they are, null included.
      /// </summary>
      public double? DefaultPaidTime => user.DefaultPaidTime;

      public WagePayment DefaultWagePayment => user.DefaultWagePayment;

      public double DefaultLowerOvertimeLimit => user.DefaultLowerOvertimeLimit;

      public bool IsDefaultWagePaymentBasedOnWorkingTimeModel => user.IsDefaultWagePaymentBasedOnWorkingTimeModel;

      public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHours => user.IsDefaultWagePaymentBasedOnFixedQuotaOfHours;

      public bool IsDefaultWagePaymentBasedOnMaxQuotaOfHours => user.IsDefaultWagePaymentBasedOnMaxQuotaOfHours;

      public double PreviousOvertime => user.PreviousOvertime;

      public double PreviousSickdays => user.PreviousSickdays;

      public string UserName => user.UserName;

      public string SaveAsName => user.SaveAsName;

      public double DefaultChargingJourneyTime => user.DefaultChargingJourneyTime;

      public Guid DefaultRegionId => user.DefaultRegionId;

      public string DefaultRegion => user.DefaultRegion;

      public Guid DefaultCountryId => user.DefaultCountryId;

      public string DefaultCountry => user.DefaultCountry;

      public double DefaultAnnualLeaveAsDays => user.DefaultAnnualLeaveAsDays;

      public double? DefaultAnnualLeave => user.DefaultAnnualLeave;

      public LeaveCalculation DefaultLeaveCalculation => user.DefaultLeaveCalculation;

      public double DefaultLeavePerDay => user.DefaultLeavePerDay;

      public double DefaultMaximumOvertime => user.DefaultMaximumOvertime;

      public LeaveSettting LeaveSettting => user.LeaveSettting;

      public LeaveCalculation DefaultPreviousLeaveCalculation => user.DefaultPreviousLeaveCalculation;

      public double DefaultPreviousLeavePerDay => user.DefaultPreviousLeavePerDay;

      public double DefaultRemainingLeaveAsDays => user.DefaultRemainingLeaveAsDays;

      public double? DefaultRemainingLeave => user.DefaultRemainingLeave;

      public double DefaultAdditionalLeaveAsDays => user.DefaultAdditionalLeaveAsDays;

      public bool IsWageworkerByDefault => user.IsWageworkerByDefault;

      public bool IsShiftworkerByDefault => user.IsShiftworkerByDefault;

      public double? DefaultAdditionalLeave => user.DefaultAdditionalLeave;

      public DateTime LastSyncTime => user.LastSyncTime;

      public UserAccountType UserAccountType => user.UserAccountType;

      public string Email => user.Email;

      public bool IsUserInCoverage => user.IsUserInCoverage;

      public string PersonnelNumber => user.PersonnelNumber;

      public double DefaultOvertimeStartsAt => user.DefaultOvertimeStartsAt;

      public LeaveCarryForward DefaultLeaveCarryForward => user.DefaultLeaveCarryForward;

      public LeaveExpiration DefaultLeaveExpiration => user.DefaultLeaveExpiration;

      public string TimeZone => user.TimeZone;

      public string BirthName => user.BirthName;

      public string PrivatePostalAddress => user.PrivatePostalAddress;

      public DateTime? Birthday => user.Birthday;

      public string Birthplace => user.Birthplace;

      public string Nationality => user.Nationality;

      public DateTime? DateOfJoining => user.DateOfJoining;

      public DateTime? DateOfLeaving => user.DateOfLeaving;

      public string InsurancePolicyNumber => user.InsurancePolicyNumber;

      public bool IsMainJob => user.IsMainJob;

      public bool HasOtherJobs => user.HasOtherJobs;

      public string JobDescription => user.JobDescription;

      public string BankingInstitut => user.BankingInstitut;

      public string InternationalBankAccountNumber => user.InternationalBankAccountNumber;

      public string BankIdentifierCode => user.BankIdentifierCode;

      /// <summary>
      /// Forwarded unchanged as a plain double. Unlike CostCenterEntry, no step here turns a zero
      /// wage into null.
      /// </summary>
      public double HourlyWage => user.HourlyWage;

      public double Salary => user.Salary;

      public WorkContract DefaultWorkContract => user.DefaultWorkContract;

      public bool IsEmployeeByDefault => user.IsEmployeeByDefault;

      public bool IsFreelancerByDefault => user.IsFreelancerByDefault;

      public bool IsRelatedToEmployer => user.IsRelatedToEmployer;

      public bool IsFreedFromPensionInsurance => user.IsFreedFromPensionInsurance;

      public string Team => user.Team;

      public string Department => user.Department;

      public string Branch => user.Branch;

      public string UserCode => user.UserCode;

      public Guid TeamId => user.TeamId;

      public Guid DepartmentId => user.DepartmentId;

      public Guid BranchId => user.BranchId;

      /// <summary>
      /// The obsolete members keep old names working but make the compiler warn at each use.
      /// SelfEmployed now means a freelancer by default.
      /// </summary>
      [Obsolete] public bool SelfEmployed => user.IsFreelancerByDefault;

      /// <summary>
      /// True if any of the employee, wageworker or shiftworker defaults is set. A shiftworker
      /// counts as employed, while a freelancer alone gives false.
      /// </summary>
      [Obsolete] public bool Employed => user.IsEmployeeByDefault || user.IsWageworkerByDefault || user.IsShiftworkerByDefault;

      [Obsolete] public WorkContract WorkContract => user.DefaultWorkContract;

      /// <summary>
      /// The old district id is now the region id.
      /// </summary>
      [Obsolete] public Guid DefaultDistrictId => user.DefaultRegionId;

      /// <summary>
      /// Annual vacation is read as the annual leave in days.
      /// </summary>
      [Obsolete] public double DefaultAnnualVacation => user.DefaultAnnualLeaveAsDays;

      /// <summary>
      /// The explicit cast runs on every read and throws InvalidCastException when the wrapped
      /// object does not implement IReportSalaryExport. The other properties work with any
      /// IReportUser.
      /// </summary>
      public double? NightShiftStartTime => ((IReportSalaryExport) user).NightShiftStartTime;

      public double? NightShiftEndTime1 => ((IReportSalaryExport) user).NightShiftEndTime1;

      public double? NightShiftEndTime2 => ((IReportSalaryExport) user).NightShiftEndTime2;

      /// <summary>
      /// Like the night shift times, returned as a nullable double straight from the salary export
      /// view.
      /// </summary>
      public double? SaturdaySplitTime => ((IReportSalaryExport) user).SaturdaySplitTime;

      /// <summary>
      /// Each wage type number below is read the same way, with one cast per access.
      /// </summary>
      public string FixedSalaryTypeNo => ((IReportSalaryExport) user).FixedSalaryTypeNo;

      public string TemporaryHourlyWageTypeNo => ((IReportSalaryExport) user).TemporaryHourlyWageTypeNo;

      public string HourlyWageTypeNo => ((IReportSalaryExport) user).HourlyWageTypeNo;

      public string SicknessTypeNo => ((IReportSalaryExport) user).SicknessTypeNo;

      public string LeaveTypeNo => ((IReportSalaryExport) user).LeaveTypeNo;

      public string SpecialLeaveTypeNo => ((IReportSalaryExport) user).SpecialLeaveTypeNo;

      public string PaidOvertimeTypeNo => ((IReportSalaryExport) user).PaidOvertimeTypeNo;

      public string PaidOfficialBankHolidayTypeNo => ((IReportSalaryExport) user).PaidOfficialBankHolidayTypeNo;

      public string OfficialBankHolidayTypeNo => ((IReportSalaryExport) user).OfficialBankHolidayTypeNo;

      public string SaturdayWorkAmTypeNo => ((IReportSalaryExport) user).SaturdayWorkAmTypeNo;

      public string SaturdayWorkPmTypeNo => ((IReportSalaryExport) user).SaturdayWorkPmTypeNo;

      public string SundayWorkTypeNo => ((IReportSalaryExport) user).SundayWorkTypeNo;

      public string NightShiftTypeNo => ((IReportSalaryExport) user).NightShiftTypeNo;

      public string NightShiftCoreTypeNo => ((IReportSalaryExport) user).NightShiftCoreTypeNo;

      public string OvertimeTypeNo => ((IReportSalaryExport) user).OvertimeTypeNo;

      public string OnCallServiceTypeNo => ((IReportSalaryExport) user).OnCallServiceTypeNo;

      public string ShortTimeWorkTypeNo => ((IReportSalaryExport) user).ShortTimeWorkTypeNo;
   }
}
