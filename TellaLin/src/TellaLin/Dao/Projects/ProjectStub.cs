/*
 * A serializable project entity with audit marking inherited, holding billing, color, time frame,
 * task, user relation, customer, rounding, traffic-light and life-cycle data; only
 * IsProjectTimeLimited is computed, and ProjectId aliases the inherited Id.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Utils;
using TellaLin.Dao.Core;
using TellaLin.Enums.Projects;

namespace TellaLin.Dao.Projects
{
    [Serializable]
    public class ProjectStub : AuditEntityStub, IProject
    {
        /// <summary>
        /// ProjectId reads and writes the inherited Id, so the two can never differ.
        /// </summary>
        public Guid ProjectId
        {
            get => Id;
            set => Id = value;
        }
        public Guid ParentProjectId { get; set; }
        public Guid ProjectOwnerId { get; set; }
        public string Currency { get; set; }
        public double PricePerHour { get; set; }
        public double Vat { get; set; }
        public long TextColor { get; set; }
        public long BackgroundColor { get; set; }
        public string ProjectName { get; set; }
        public string ProjectDescription { get; set; }
        /// <summary>
        /// DateTime.MinValue marks a missing date: a stub with only EndDate set counts as limited,
        /// while a new stub, with both dates at the default MinValue, does not.
        /// </summary>
        public bool IsProjectTimeLimited => StartDate != DateTime.MinValue || EndDate != DateTime.MinValue;
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public List<ITask> TaskList { get; set; }
        public List<IProjectUserRelation> UserRelations { get; set; }
        public double? MaxWorkingTime { get; set; }
        public bool IsMaxWorkingTimeExceedable { get; set; }
        public Guid CustomerId { get; set; }
        public double? ChargingJourneyTime { get; set; }
        public ProjectState ManualProjectState { get; set; }
        public string ProjectStateDescription { get; set; }
        public bool DontInheritCommonTasks { get; set; }
        public bool IsOrderBased { get; set; }
        public string Account { get; set; }
        public string CostCenter { get; set; }
        public OrderType OrderType { get; set; }
        public string ContractId { get; set; }
        public string PlaceOfServiceProvision { get; set; }
        public int RoundPrecisionInMinutes { get; set; }
        public Rounding Rounding { get; set; }
        public double YellowTrafficLight { get; set; }
        public double RedTrafficLight { get; set; }
        public ProjectLifeCycle ProjectLifeCycle { get; set; }
        public ProjectAvailability ProjectAvailability { get; set; }
        public string FurtherAccountingDetails { get; set; }
        public string ProjectCode { get; set; }
        public BookingType BookingType { get; set; }
    }
}
