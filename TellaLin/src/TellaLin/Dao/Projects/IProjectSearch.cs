/*
 * Paged project search contract with name, code and generic text filters, project and task id
 * lists, and user and time-frame filters. Enrich flags ask for tasks, user relations or a
 * user-defined customer; ParentProjectId is nullable here, unlike in IProject.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;
using TellaLin.Enums.Projects;

namespace TellaLin.Dao.Projects
{
	public interface IProjectSearch : IPagingContext
	{
        string ProjectName { get; set; }
        string GenericSearch { get; set; }
        Guid UserId { get; set; }
        bool InTimeFrame { get; set; }
        bool EnrichWithTasks { get; set; }
        bool EnrichWithUserRelations { get; set; }
        List<Guid> ProjectIds { get; set; }
        ProjectLifeCycle ProjectLifeCycle { get; set; }
        Guid? ParentProjectId { get; set; }
        bool EnrichWithUserDefinedCustomer { get; set; }
        List<Guid> TaskIds { get; set; }
        string ProjectCode { get; set; }
    }
}
