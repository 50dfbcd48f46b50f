using System;
using System.Collections.Generic;
using TellaLin.Dao;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Xtras;

namespace TellaLin.Business
{
    public class TimeEntryService : ServiceBase, ITimeEntryService
    {
        public void EnhanceImportWithProjectsAndTasks(ITellaLinConnection connection, Guid userId, ImportMode importMode, List<ImportRow> rows) => throw new NotSupportedException();
        public void EnhanceImportWithCustomers(ITellaLinConnection connection, Guid userId, ImportMode importMode, List<ImportRow> rows) => throw new NotSupportedException();
        public List<ITimeEntry> ConvertToTimeEntries(ITellaLinConnection connection, Guid userId, List<ImportRow> rows, out List<IProject> newProjects, out List<ICustomer> newCustomers) => throw new NotSupportedException();
        public void ApplyImportedTimeEntries(ITellaLinConnection connection, Guid userId, List<ITimeEntry> timeEntries, List<IProject> newProjects, List<ICustomer> newCustomers) => throw new NotSupportedException();
    }
}
