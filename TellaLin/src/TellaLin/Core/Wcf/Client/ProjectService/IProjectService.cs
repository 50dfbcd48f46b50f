/*
 * A WCF contract for projects: exporting project-user relations, loading one project (synchronous
 * or async) and searching; errors come back through an out TpFault.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;

namespace TellaLin.Core.Wcf.Client.ProjectService
{
    /// <summary>The projects and tasks of a mandant.</summary>
    [ServiceContract]
    public interface IProjectService
    {
        [OperationContract]
        List<ProjectUserRelationDto> ExportProjectUserRelations(out TpFault fault, TpAuthentication authentication, ProjectSearchDto search);

        [OperationContract]
        ProjectDto LoadProject(out TpFault fault, TpAuthentication authentication, Guid projectId);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginLoadProject(TpAuthentication authentication, Guid projectId, AsyncCallback callback, object state);

        ProjectDto EndLoadProject(out TpFault fault, IAsyncResult result);

        [OperationContract]
        List<ProjectDto> SearchProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto search);

        /// <summary>
        /// The async operation here is SearchAuthorizedProjects, an operation separate from the
        /// synchronous SearchProjects above, not its async form.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSearchAuthorizedProjects(TpAuthentication authentication, ProjectSearchDto search, AsyncCallback callback, object state);

        List<ProjectDto> EndSearchAuthorizedProjects(out TpFault fault, IAsyncResult result);
    }
}
