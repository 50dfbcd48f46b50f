using System;
using System.Collections.Generic;
using TellaLin.Dao;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.TimeEntries;
using TellaLin.Xtras;

namespace TellaLin.Interfaces.TimeEntryService
{
    public interface ITimeEntryService
    {
        /// <summary>Finds each row's project and task; the mode says which may be created.</summary>
        void EnhanceImportWithProjectsAndTasks(ITellaLinConnection connection, Guid userId, ImportMode importMode, List<ImportRow> rows);

        /// <summary>Finds each row's customer; the mode says whether it may be created.</summary>
        void EnhanceImportWithCustomers(ITellaLinConnection connection, Guid userId, ImportMode importMode, List<ImportRow> rows);

        /// <summary>The rows as time entries of the user, with the projects and customers to be created.</summary>
        List<ITimeEntry> ConvertToTimeEntries(ITellaLinConnection connection, Guid userId, List<ImportRow> rows, out List<IProject> newProjects, out List<ICustomer> newCustomers);

        /// <summary>Stores the new projects, customers and the entries.</summary>
        void ApplyImportedTimeEntries(ITellaLinConnection connection, Guid userId, List<ITimeEntry> timeEntries, List<IProject> newProjects, List<ICustomer> newCustomers);
    }
}
