/*
 * Wraps an IReportProject for reports, with almost every property reading straight through to the
 * wrapped project. HoursWorked, ScheduledWork and AvailableWork are the exception: the constructor
 * computes them once from optional time rows. The same object is also passed to the ReportCustomer
 * base as a customer, so customer and project fields come from one source. Without time rows the
 * three totals stay zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Projects;

namespace TellaLin.UIDataModel.Reports
{
    [Serializable]
    public class ReportProject : ReportCustomer, IReportProject
    {
        private readonly IReportProject project;

        /// <summary>
        /// The explicit cast throws InvalidCastException if the object passed in does not also
        /// implement IReportCustomer. times defaults to null, which skips the totals.
        /// </summary>
        public ReportProject(IReportProject coveredProject, IEnumerable<IReportProjectTime> times = default(IEnumerable<IReportProjectTime>)) : base(
            (IReportCustomer)coveredProject)
        {
            project = coveredProject;

            if (times != null)
            {
                // Materialised once, so the queries below enumerate the source only once.
                var list = times.ToList();

                // Hours from every row count, whatever the row's pool type.
                HoursWorked = list.Sum(t => t.HoursWorked);

                // Every row with pool type "P" adds to the schedule.
                var sharedSchedules = list
                    .Where(tl => tl.PoolType == "P")
                    .Sum(t => t.ScheduledWork);

                // Only the first row with pool type "S" counts, later "S" rows are ignored, and if
                // there is none this gives 0. Example: "P" rows of 10 and 5, "S" rows of 8 and 3,
                // and 30 hours worked give ScheduledWork 23 and AvailableWork 0 instead of -7.
                // Rows of any other pool type add nothing to the schedule.
                var privateSchedule = list
                    .FirstOrDefault(tl => tl.PoolType == "S")
                    ?.ScheduledWork ?? 0;

                // The shared total plus the single private schedule; AvailableWork is clamped from
                // this value.
                ScheduledWork = sharedSchedules + privateSchedule;

                // Dont' return values < 0
                AvailableWork = Math.Max(0, ScheduledWork - HoursWorked);
            }
        }

        /// <summary>
        /// Explicit implementation, so the customer DTO is reachable only through an IReportProject
        /// reference.
        /// </summary>
        ReportCustomerDto IReportProject.Customer => project.Customer;

        public Guid? ProjectCustomerId => project.ProjectCustomerId;

        public DateTime? ReportingDate => project.ReportingDate;

        public Guid ProjectId => project.ProjectId;

        public Guid ParentProjectId => project.ParentProjectId;

        public Guid ProjectOwnerId => project.ProjectOwnerId;

        public string Currency => project.Currency;

        public double ProjectPricePerHour => project.ProjectPricePerHour;

        public double Vat => project.Vat;

        public long TextColor => project.TextColor;

        public long BackgroundColor => project.BackgroundColor;

        public string ProjectName => project.ProjectName;

        public string ProjectDisplayName => project.ProjectDisplayName;

        public string ProjectDescription => project.ProjectDescription;

        public bool IsProjectDeleted => project.IsProjectDeleted;

        public bool IsProjectDone => project.IsProjectDone;

        public bool IsProjectActive => project.IsProjectActive;

        public bool IsProjectInPlanning => project.IsProjectInPlanning;

        public ProjectLifeCycle ProjectLifeCycle => project.ProjectLifeCycle;

        public bool IsProjectTimeLimited => project.IsProjectTimeLimited;

        public DateTime StartDate => project.StartDate;

        public DateTime EndDate => project.EndDate;

        public List<ReportTaskDto> TaskList => project.TaskList;

        public string Tasks => project.Tasks;

        public ProjectAvailability ProjectAvailability => project.ProjectAvailability;

        public bool IsAvailableForAll => project.IsAvailableForAll;

        public bool IsAvailableForSelected => project.IsAvailableForSelected;

        public bool IsAvailableForNone => project.IsAvailableForNone;

        public List<ReportProjectUserDto> UserRelations => project.UserRelations;

        public double? ProjectMaxWorkingTime => project.ProjectMaxWorkingTime;

        public bool IsProjectMaxWorkingTimeExceedable => project.IsProjectMaxWorkingTimeExceedable;

        public int RoundPrecisionInMinutes => project.RoundPrecisionInMinutes;

        public PrilaVia.Utils.Rounding Rounding => project.Rounding;

        public double YellowTrafficLight => project.YellowTrafficLight;

        public double RedTrafficLight => project.RedTrafficLight;

        public double? ProjectChargingJourneyTime => project.ProjectChargingJourneyTime;

        public ProjectState ManualProjectState => project.ManualProjectState;

        public string ManualProjectImage => project.ManualProjectImage;

        public string AutomaticProjectImage => project.AutomaticProjectImage;


        public bool IsProjectTimeSet => project.IsProjectTimeSet;

        public string ProjectStateDescription => project.ProjectStateDescription;

        public bool DontInheritCommonTasks => project.DontInheritCommonTasks;

        public bool IsOrderBased => project.IsOrderBased;

        public string Account => project.Account;

        public string CostCenter => project.CostCenter;

        public OrderType OrderType => project.OrderType;

        public bool IsPrivateSector => project.IsPrivateSector;

        public bool IsPublicService => project.IsPublicService;

        public bool IsSupplyOfTemporaryWorkers => project.IsSupplyOfTemporaryWorkers;

        public bool IsServiceContract => project.IsServiceContract;

        public bool IsContractToProduceAWork => project.IsContractToProduceAWork;

        public string ContractId => project.ContractId;

        public string PlaceOfServiceProvision => project.PlaceOfServiceProvision;

        /// <summary>
        /// These pool sizes come from the wrapped project and are separate from ScheduledWork,
        /// which the constructor sums from the time rows.
        /// </summary>
        public double SharedPool => project.SharedPool;

        public double PrivatePool => project.PrivatePool;

        /// <summary>
        /// Set only by the constructor; 0 when no time rows were given.
        /// </summary>
        public double ScheduledWork { get; }

        public double AvailableWork { get; }

        public double HoursWorked { get; }

        public string FurtherAccountingDetails => project.FurtherAccountingDetails;

        public string ProjectCode => project.ProjectCode;

        [Obsolete] public double PricePerHour => project.ProjectPricePerHour; // replaced by ProjectPricePerHour
        [Obsolete] public double? MaxWorkingTime => project.ProjectMaxWorkingTime; // replaced by ProjectMaxWorkingTime
        [Obsolete] public double? ChargingJourneyTime => project.ProjectChargingJourneyTime; // replaced by ProjectChargingJourneyTime
    }
}
