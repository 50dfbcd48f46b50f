/*
 * Serializable project search criteria with paging inherited; it is a superset of
 * ProjectSearchDto, adding a name, a generic text, a user, a parent, task ids and user-relation
 * enrichment.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;
using TellaLin.Enums.Projects;

namespace TellaLin.Dao.Projects
{
    [Serializable]
    public class ProjectSearchStub : PagingContextStub, IProjectSearch
    {
        public string ProjectName { get; set; }
        public string GenericSearch { get; set; }
        public Guid UserId { get; set; }
        public bool InTimeFrame { get; set; }
        public bool EnrichWithTasks { get; set; }
        public bool EnrichWithUserRelations { get; set; }
        public List<Guid> ProjectIds { get; set; }
        public ProjectLifeCycle ProjectLifeCycle { get; set; }
        /// <summary>
        /// Nullable here so a search can leave the parent unset, while ProjectStub.ParentProjectId
        /// is a plain Guid.
        /// </summary>
        public Guid? ParentProjectId { get; set; }
        public bool EnrichWithUserDefinedCustomer { get; set; }
        public List<Guid> TaskIds { get; set; }
        public string ProjectCode { get; set; }
    }
}
