/*
 * Paged report filter for time entries. It holds a time range and a separate modification-time
 * range, enumeration choices for confidentiality, payment and time frame, and a set of entry
 * types. Switches choose which kinds of days and which parts are shown. Single user, project and
 * task ids sit beside lists of loaded objects.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Enums.Core;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.TimeEntries
{
    public interface ITimeEntryFilter : IPagingContext
    {
        DateTime LogoffTime { get; set; }
        DateTime LogonTime { get; set; }
        DateTime FirstModificationTime { get; set; }
        DateTime LastModificationTime { get; set; }
        Confidentiality Confidentiality { get; set; }
        string ReportTitle { get; set; }
        TimeEntrySearchPayment Payment { get; set; }
        TimeEntrySearchTimeFrame TimeFrame { get; set; }
        TimeEntryType[] TimeEntryTypes { get; set; }
        /// <summary>
        /// Four boolean switches, one each for customers, projects, tasks and users.
        /// </summary>
        bool FilterCustomers { get; set; }
        bool FilterProjects { get; set; }
        bool FilterTasks { get; set; }
        bool FilterUsers { get; set; }
        bool ShowPublicHolidays { get; set; }
        bool ShowWeekends { get; set; }
        bool ShowWeekdays { get; set; }
        bool ShowWorkingTime { get; set; }
        bool ShowBreaks { get; set; }
        bool ShowMissingdays { get; set; }
        Guid UserId { get; set; }
        Guid ProjectId { get; set; }
        Guid TaskId { get; set; }
        /// <summary>
        /// Nullable, so each of these three flags can be left unset.
        /// </summary>
        bool? IsImportant { get; set; }
        bool? IsOnSite { get; set; }
        bool? IsNotInvoiced { get; set; }
        bool EnhanceWithAuditTrail { get; set; }
        bool MergeOvernightEntries { get; set; }
        /// <summary>
        /// These lists hold loaded project, task, user and customer objects, not ids.
        /// </summary>
        List<IProject> FilteredProjects { get; set; }
        List<ITask> FilteredTasks { get; set; }
        List<ICoreUser> FilteredUsers { get; set; }
        List<ICustomer> FilteredCustomers { get; set; }
    }
}
