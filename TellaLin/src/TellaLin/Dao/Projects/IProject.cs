/*
 * Contract for a project as an audit entity. It covers owner and parent links, pricing and VAT,
 * display colours, time frame, tasks and user relations, working-time limits, accounting fields,
 * rounding, traffic-light thresholds, lifecycle and booking settings. Every member except
 * IsProjectTimeLimited has a setter.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Utils;
using TellaLin.Dao.Core;
using TellaLin.Enums.Projects;

namespace TellaLin.Dao.Projects
{
    public interface IProject : IAuditEntity
    {
        Guid ProjectId { get; set; }
        Guid ParentProjectId { get; set; }
        Guid ProjectOwnerId { get; set; }
        string Currency { get; set; }
        double PricePerHour { get; set; }
        double Vat { get; set; }
        long TextColor { get; set; }
        long BackgroundColor { get; set; }
        string ProjectName { get; set; }
        string ProjectDescription { get; set; }
        /// <summary>
        /// Read-only here, so callers cannot set it through this contract; it sits beside StartDate
        /// and EndDate.
        /// </summary>
        bool IsProjectTimeLimited { get; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        List<ITask> TaskList { get; set; }
        List<IProjectUserRelation> UserRelations { get; set; }
        /// <summary>
        /// Nullable, like ChargingJourneyTime, so an unset limit stays distinct from zero.
        /// </summary>
        double? MaxWorkingTime { get; set; }
        bool IsMaxWorkingTimeExceedable { get; set; }
        Guid CustomerId { get; set; }
        double? ChargingJourneyTime { get; set; }
        ProjectState ManualProjectState { get; set; }
        string ProjectStateDescription { get; set; }
        bool DontInheritCommonTasks { get; set; }
        bool IsOrderBased { get; set; }
        string Account { get; set; }
        string CostCenter { get; set; }
        OrderType OrderType { get; set; }
        string ContractId { get; set; }
        string PlaceOfServiceProvision { get; set; }
        /// <summary>
        /// An integer count of minutes that pairs with the Rounding setting below.
        /// </summary>
        int RoundPrecisionInMinutes { get; set; }
        Rounding Rounding { get; set; }

        double YellowTrafficLight { get; set; }
        double RedTrafficLight { get; set; }
        ProjectLifeCycle ProjectLifeCycle { get; set; }
        ProjectAvailability ProjectAvailability { get; set; }
        string FurtherAccountingDetails { get; set; }
        string ProjectCode { get; set; }
        BookingType BookingType { get; set; }

    }
}
