using System;
using System.Collections.Generic;
using TellaLin.Dao;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Interfaces.ProjectService
{
    public interface IProjectService
    {
        Guid GetDefaultProjectId(ITellaLinConnection connection);

        /// <summary>The project, or null; with its tasks when asked.</summary>
        IProject LoadProject(ITellaLinConnection connection, Guid projectId, bool withTasks);

        List<IProject> SearchProjects(ITellaLinConnection connection, ProjectSearchStub search);

        /// <summary>The task of the project with this name, or null.</summary>
        ITask LoadTaskByName(ITellaLinConnection connection, Guid projectId, string taskName);

        /// <summary>Refuses entries outside their project's time frame.</summary>
        void CheckProjectRange(ITellaLinConnection connection, List<ITimeEntry> timeEntries);

        /// <summary>Refuses entries that take a project over its maximum working time.</summary>
        void CheckProjectMaxWorkingTime(ITellaLinConnection connection, List<ITimeEntry> timeEntries);
    }
}
