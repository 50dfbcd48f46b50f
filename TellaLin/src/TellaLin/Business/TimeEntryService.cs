/*
 * Import runs in four steps that share the ImportRow list: projects and tasks, then customers,
 * then conversion to TimeEntry objects, then one transaction that saves new records and entries.
 * The first two steps only read the database and hang new ProjectStub, TaskStub and CustomerStub
 * objects on the rows. Nothing is written until ApplyImportedTimeEntries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Xtras;

namespace TellaLin.Business
{
    /// <summary>
    /// The import of time sheets. ImportMode.Create makes the projects, tasks and customers that rows name and
    /// the database lacks; CreateTasks makes only tasks, on existing projects; Update makes none. A row whose
    /// project or task the mode may not make is left out; a customer it may not make is left empty.
    /// </summary>
    public class TimeEntryService : ServiceBase, ITimeEntryService
    {
        public void EnhanceImportWithProjectsAndTasks(ITellaLinConnection connection, Guid userId, ImportMode importMode, List<ImportRow> rows)
        {
            // Keyed by project name ignoring case. It holds both new projects and wrapper stubs
            // for existing projects that receive new tasks, so rows naming the same project share
            // one stub.
            var newProjects = new Dictionary<string, ProjectStub>(StringComparer.OrdinalIgnoreCase);
            using (var mapper = CreateMapper(connection))
            {
                var projects = mapper.Query<Project>().ToList();
                var tasks = mapper.Query<ProjectTask>().ToList();
                foreach (var row in rows)
                {
                    var name = row.Item.ProjectName;
                    var project = projects.FirstOrDefault(p => string.Equals(p.ProjectName, name, StringComparison.OrdinalIgnoreCase));
                    // The method only ever sets IsImportable to false. An unknown project is
                    // dropped unless the mode is Create and the row names one.
                    if (project == null && (importMode != ImportMode.Create || string.IsNullOrEmpty(name)))
                    {
                        row.IsImportable = false;
                        continue;
                    }
                    ProjectStub stub;
                    // For example, in Create mode with no Alpha stored, rows Alpha/Design and
                    // ALPHA/design share one new project and one new task, and both rows get their
                    // ids.
                    if (project == null && !newProjects.TryGetValue(name, out stub))
                        newProjects[name] = stub = new ProjectStub { Id = Guid.NewGuid(), IsNew = true, ProjectName = name, ProjectLifeCycle = ProjectLifeCycle.Active, TaskList = new List<ITask>() };
                    row.ProjectId = project?.Id ?? newProjects[name].Id;
                    row.NewProject = project == null ? newProjects[name] : null;
                    if (string.IsNullOrEmpty(row.Item.TaskName))
                        continue;
                    // Stored tasks only match existing projects, since a new project's id was just
                    // made.
                    var task = tasks.FirstOrDefault(t => t.ProjectId == row.ProjectId && string.Equals(t.TaskNameId, row.Item.TaskName, StringComparison.OrdinalIgnoreCase));
                    if (task != null)
                    {
                        row.TaskId = task.Id;
                        continue;
                    }
                    if (importMode == ImportMode.Update)
                    {
                        row.IsImportable = false;
                        continue;
                    }
                    // An existing project gets a wrapper stub with its real id and IsNew left
                    // unset, so ApplyImportedTimeEntries saves its new tasks but not the project
                    // itself.
                    if (project != null && !newProjects.ContainsKey(project.ProjectName))
                        newProjects[project.ProjectName] = new ProjectStub { Id = project.Id, ProjectName = project.ProjectName, TaskList = new List<ITask>() };
                    var owner = newProjects[project?.ProjectName ?? name];
                    row.NewProject = owner;
                    // Tasks are matched by name ignoring case within the owner, so one new task
                    // serves every row naming it.
                    var newTask = owner.TaskList.FirstOrDefault(t => string.Equals(t.TaskNameId, row.Item.TaskName, StringComparison.OrdinalIgnoreCase));
                    if (newTask == null)
                        owner.TaskList.Add(newTask = new TaskStub { Id = Guid.NewGuid(), IsNew = true, ProjectId = owner.Id, TaskNameId = row.Item.TaskName });
                    row.TaskId = newTask.Id;
                }
            }
        }

        public void EnhanceImportWithCustomers(ITellaLinConnection connection, Guid userId, ImportMode importMode, List<ImportRow> rows)
        {
            var newCustomers = new Dictionary<string, CustomerStub>(StringComparer.OrdinalIgnoreCase);
            using (var mapper = CreateMapper(connection))
            {
                var customers = mapper.Query<Customer>().ToList();
                var projects = mapper.Query<Project>().ToList();
                // Run after the project step: it skips rows already marked not importable and uses
                // the ProjectId set there.
                foreach (var row in rows.Where(r => r.IsImportable))
                {
                    var name = row.Item.CustomerName;
                    if (string.IsNullOrEmpty(name))
                    {
                        // Without a customer name, the row takes its project's customer. A project
                        // made in this import is not in the stored list, so such a row gets
                        // Guid.Empty.
                        row.CustomerId = projects.FirstOrDefault(p => p.Id == row.ProjectId)?.CustomerId ?? Guid.Empty;
                        continue;
                    }
                    var customer = customers.FirstOrDefault(c => string.Equals(c.CustomerName, name, StringComparison.OrdinalIgnoreCase));
                    // Outside Create mode, an unknown customer name leaves CustomerId as the row
                    // had it.
                    if (customer != null)
                        row.CustomerId = customer.Id;
                    else if (importMode == ImportMode.Create)
                    {
                        if (!newCustomers.TryGetValue(name, out var stub))
                            newCustomers[name] = stub = new CustomerStub { Id = Guid.NewGuid(), IsNew = true, CustomerName = name };
                        row.CustomerId = stub.Id;
                        row.NewCustomer = stub;
                    }
                }
            }
        }

        public List<ITimeEntry> ConvertToTimeEntries(ITellaLinConnection connection, Guid userId, List<ImportRow> rows, out List<IProject> newProjects, out List<ICustomer> newCustomers)
        {
            var importable = rows.Where(r => r.IsImportable).ToList();
            // Distinct drops repeats, so a stub shared by many rows appears once.
            newProjects = importable.Select(r => r.NewProject).Where(p => p != null).Distinct().ToList();
            newCustomers = importable.Select(r => r.NewCustomer).Where(c => c != null).Distinct().ToList();
            return importable.Select(r =>
            {
                ITimeEntry entry = new TimeEntry
                {
                    UserId = userId,
                    ProjectId = r.ProjectId,
                    TaskId = r.TaskId,
                    CustomerId = r.CustomerId,
                    Description = r.Item.Description,
                    LogonTime = r.Item.LogonTime,
                    LogoffTime = r.Item.LogoffTime,
                    BreakTime100 = r.Item.BreakTime100,
                    Usage = TimeEntryType.WorkTime
                };
                // Recalculated after the times and break are copied, as in the logging service.
                entry.RecalcExactWorktime();
                return entry;
            }).ToList();
        }

        public void ApplyImportedTimeEntries(ITellaLinConnection connection, Guid userId, List<ITimeEntry> timeEntries, List<IProject> newProjects, List<ICustomer> newCustomers)
        {
            using (var transaction = new Transaction(this, connection))
            {
                var mapper = transaction.Mapper;
                // Saved in the order customers, new projects, tasks, entries, so each record is
                // written after the customers, projects and tasks it refers to. A failure anywhere
                // means no commit.
                foreach (var customer in newCustomers)
                    mapper.FlatSave(customer.ForceClone<Customer, ICustomer>());
                foreach (var project in newProjects)
                {
                    // Wrapper stubs of existing projects are not saved; only their new tasks are.
                    if (project.IsNew)
                        mapper.FlatSave(project.ForceClone<Project, IProject>());
                    foreach (var task in project.TaskList)
                        mapper.FlatSave(task.ForceClone<ProjectTask, ITask>());
                }
                foreach (var entry in timeEntries)
                    mapper.FlatSave(entry);
                transaction.Commit();
            }
        }
    }
}
