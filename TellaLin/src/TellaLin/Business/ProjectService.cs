/*
 * Reads projects and tasks through a mapper opened for each call, and checks time entries against
 * their project's date range and working-time cap. Each query result is made into a list before
 * the mapper is disposed. Projects and tasks are handed out as stub copies made by CopyMembers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Projects;
using TellaLin.Interfaces.ProjectService;

namespace TellaLin.Business
{
    public class ProjectService : ServiceBase, IProjectService
    {
        /// <summary>
        /// The connection is not used; the id is a fixed constant.
        /// </summary>
        public Guid GetDefaultProjectId(ITellaLinConnection connection) => ProjectDefaults.DEFAULT_PROJECT_ID;

        /// <summary>
        /// Returns null when no project has the id. The result also depends on the stub's default
        /// FirstRow and LastRow paging.
        /// </summary>
        public IProject LoadProject(ITellaLinConnection connection, Guid projectId, bool withTasks)
            => SearchProjects(connection, new ProjectSearchStub { ProjectIds = new List<Guid> { projectId }, EnrichWithTasks = withTasks }).FirstOrDefault();

        public List<IProject> SearchProjects(ITellaLinConnection connection, ProjectSearchStub search)
        {
            using (var mapper = CreateMapper(connection))
            {
                IEnumerable<Project> projects = mapper.Query<Project>();
                // Name and code match whole values ignoring case, and an empty search value
                // applies no filter. A null id list applies no filter, while an empty one matches
                // no project.
                if (!string.IsNullOrEmpty(search.ProjectName))
                    projects = projects.Where(p => string.Equals(p.ProjectName, search.ProjectName, StringComparison.OrdinalIgnoreCase));
                if (!string.IsNullOrEmpty(search.ProjectCode))
                    projects = projects.Where(p => string.Equals(p.ProjectCode, search.ProjectCode, StringComparison.OrdinalIgnoreCase));
                if (search.ProjectIds != null)
                    projects = projects.Where(p => search.ProjectIds.Contains(p.Id));
                // Tasks are read once and shared out per project in ToProject; without
                // EnrichWithTasks each TaskList stays null.
                var tasks = search.EnrichWithTasks ? mapper.Query<ProjectTask>().ToList() : null;
                // Paging keeps the rows from FirstRow up to LastRow minus one, ordered by name.
                // FirstRow 20 and LastRow 40 return the 21st to 40th project, and a LastRow not
                // above FirstRow returns none.
                return projects.OrderBy(p => p.ProjectName).Skip(search.FirstRow).Take(search.LastRow - search.FirstRow)
                    .Select(p => ToProject(p, tasks)).ToList();
            }
        }

        public ITask LoadTaskByName(ITellaLinConnection connection, Guid projectId, string taskName)
        {
            using (var mapper = CreateMapper(connection))
                return mapper.Query<ProjectTask>()
                    .Where(t => t.ProjectId == projectId && string.Equals(t.TaskNameId, taskName, StringComparison.OrdinalIgnoreCase))
                    .Select(ToTask).FirstOrDefault();
        }

        public void CheckProjectRange(ITellaLinConnection connection, List<ITimeEntry> timeEntries)
        {
            using (var mapper = CreateMapper(connection))
                foreach (var entry in timeEntries)
                {
                    var project = mapper.FlatLoad(typeof(Project), entry.ProjectId) as Project;
                    if (project == null)
                        continue;
                    // Entries whose project is not found are skipped, and a project EndDate of
                    // DateTime.MinValue means no end. Only calendar dates are compared, so any
                    // time on the first or last day passes; the first entry outside the range
                    // throws.
                    var end = project.EndDate == DateTime.MinValue ? DateTime.MaxValue : project.EndDate;
                    if (entry.LogonTime.Date < project.StartDate.Date || entry.LogonTime.Date > end.Date)
                        throw new ProjectRangeException(project.ProjectName, entry.LogonTime, project.StartDate, project.EndDate);
                }
        }

        public void CheckProjectMaxWorkingTime(ITellaLinConnection connection, List<ITimeEntry> timeEntries)
        {
            using (var mapper = CreateMapper(connection))
            {
                var stored = mapper.Query<TimeEntry>().ToList();
                foreach (var group in timeEntries.GroupBy(e => e.ProjectId))
                {
                    var project = mapper.FlatLoad(typeof(Project), group.Key) as Project;
                    if (project?.MaxWorkingTime == null)
                        continue;
                    // New entries are added to all stored entries of the project: with a cap of
                    // 100, 90 stored and 12 new, the total of 102 throws. Projects without a cap
                    // or not found are skipped.
                    var workingTime = stored.Where(e => e.ProjectId == group.Key).Sum(e => e.WorkTime100) + group.Sum(e => e.WorkTime100);
                    if (workingTime > project.MaxWorkingTime.Value)
                        throw new ProjectMaxWorkingTimeException(project.ProjectName, project.MaxWorkingTime.Value, workingTime);
                }
            }
        }

        internal static IProject ToProject(Project project, List<ProjectTask> tasks)
        {
            var stub = new ProjectStub();
            project.CopyMembers(stub, true, true);
            // A null task list leaves TaskList null instead of empty.
            stub.TaskList = tasks?.Where(t => t.ProjectId == project.Id).Select(ToTask).ToList();
            return stub;
        }

        internal static ITask ToTask(ProjectTask task)
        {
            var stub = new TaskStub();
            task.CopyMembers(stub, true, true);
            return stub;
        }
    }
}
