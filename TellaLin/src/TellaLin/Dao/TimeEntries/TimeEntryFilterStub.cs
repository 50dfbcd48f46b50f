/*
 * Serializable, pageable filter for time entry searches. It stores dates, payment and
 * confidentiality choices, display switches, and the projects, tasks, users and customers to
 * filter by as stub arrays, while the ITimeEntryFilter interface sees those selections as lists of
 * interfaces. Setting TimeFrame runs TimeEntryFilterHelper.SetTimeFrame, which overwrites
 * LogonTime and LogoffTime for every frame except UserDefined. Assign TimeFrame before any
 * explicit dates that should take precedence.
 */
using System;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Dao.Core;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Enums.Core;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries
{
    [Serializable]
    public class TimeEntryFilterStub : PagingContextStub, ITimeEntryFilter
    {
        private TimeEntrySearchTimeFrame timeFrame;

        public TimeEntryFilterStub()
        {
            // The filter arrays start empty rather than null, so callers and the interface getters
            // see empty selections.
            FilteredCustomers = new CustomerStub[0];
            FilteredUsers = new Users.UserStub[0];
            FilteredProjects = new ProjectStub[0];
            FilteredTasks = new TaskStub[0];

            ShowWorkingTime = true;
            EnhanceWithAuditTrail = false;

            // Runs last and repeats the two flags set above. It also sets TimeFrame through the
            // property, so SetTimeFrame runs once during construction with UserDefined and leaves
            // the MinValue dates in place.
            TimeEntryFilterHelper.SetDefault(this);
        }

        public DateTime LogoffTime { get; set; }
        public DateTime LogonTime { get; set; }
        public DateTime FirstModificationTime { get; set; }
        public DateTime LastModificationTime { get; set; }
        public Confidentiality Confidentiality { get; set; }
        public string ReportTitle { get; set; }
        public TimeEntrySearchPayment Payment { get; set; }

        /// <summary>
        /// Gets or sets the time frame.
        /// 
        /// Will initialize LogonTime and LogoffTime if set.
        /// </summary>
        public TimeEntrySearchTimeFrame TimeFrame
        {
            get { return timeFrame; }
            // Stores what SetTimeFrame returns, which is the value passed in, after it has filled
            // LogonTime and LogoffTime for every frame except UserDefined.
            set { timeFrame = TimeEntryFilterHelper.SetTimeFrame(this, value); }
        }

        public TaskStub[] FilteredTasks { get; set; }
        public ProjectStub[] FilteredProjects { get; set; }
        public Users.UserStub[] FilteredUsers { get; set; }
        public CustomerStub[] FilteredCustomers { get; set; }
        public TimeEntryType[] TimeEntryTypes { get; set; }

        public bool FilterCustomers { get; set; }

        /// <summary>
        /// List of filtered projects.
        /// </summary>
        System.Collections.Generic.List<IProject> ITimeEntryFilter.FilteredProjects
        {
            // Each read builds a new list from the array, so adding or removing items in that list
            // does not change the filter; a null array reads as an empty list.
            get { return FilteredProjects?.Cast<IProject>().ToList() ?? new System.Collections.Generic.List<IProject>(); }
            // Assigning null stores an empty array; any other list is turned into a ProjectStub
            // array through CloneCollection.
            set { FilteredProjects = value != null ? value.CloneCollection<ProjectStub, IProject>().ToArray() : new ProjectStub[0]; }
        }

        /// <summary>
        /// List of filtered tasks.
        /// </summary>
        System.Collections.Generic.List<ITask> ITimeEntryFilter.FilteredTasks
        {
            // Same new-list, null and CloneCollection handling as the FilteredProjects mapping
            // above.
            get { return FilteredTasks?.Cast<ITask>().ToList() ?? new System.Collections.Generic.List<ITask>(); }
            set { FilteredTasks = value != null ? value.CloneCollection<TaskStub, ITask>().ToArray() : new TaskStub[0]; }
        }

        /// <summary>
        /// List of filtered users.
        /// </summary>
        System.Collections.Generic.List<Module.Infrastructure.DatabaseProvider.ICoreUser> ITimeEntryFilter.FilteredUsers
        {
            get { return FilteredUsers?.Cast<Module.Infrastructure.DatabaseProvider.ICoreUser>().ToList() ?? new System.Collections.Generic.List<Module.Infrastructure.DatabaseProvider.ICoreUser>(); }
            set { FilteredUsers = value != null ? value.CloneCollection<Users.UserStub, Module.Infrastructure.DatabaseProvider.ICoreUser>().ToArray() : new Users.UserStub[0]; }
        }

        /// <summary>
        /// List of filtered customers.
        /// </summary>
        System.Collections.Generic.List<ICustomer> ITimeEntryFilter.FilteredCustomers
        {
            get { return FilteredCustomers?.Cast<ICustomer>().ToList() ?? new System.Collections.Generic.List<ICustomer>(); }
            set { FilteredCustomers = value != null ? value.CloneCollection<CustomerStub, ICustomer>().ToArray() : new CustomerStub[0]; }
        }
        public bool FilterProjects { get; set; }
        public bool FilterTasks { get; set; }
        public bool FilterUsers { get; set; }

        public bool ShowPublicHolidays { get; set; }
        public bool ShowWeekends { get; set; }
        public bool ShowWeekdays { get; set; }
        public bool ShowWorkingTime { get; set; }
        public bool ShowBreaks { get; set; }
        public bool ShowMissingdays { get; set; }

        public Guid UserId { get; set; }
        public Guid ProjectId { get; set; }
        public Guid TaskId { get; set; }
        public bool? IsImportant { get; set; }
        public bool? IsOnSite { get; set; }
        public bool? IsNotInvoiced { get; set; }
        public bool EnhanceWithAuditTrail { get; set; }

        public bool MergeOvernightEntries { get; set; }
    }
}
