/*
 * Criteria for the project service's search and export calls, with paging inherited: project ids,
 * a code, a life cycle and a time-frame flag, plus two Enrich flags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.Projects;

namespace TellaLin.Core.Services.ProjectService.Dto
{
    [DataContract]
    public class ProjectSearchDto : PagingContextDto
    {
        [DataMember]
        public List<Guid> ProjectIds { get; set; }

        /// <summary>
        /// These names match ProjectSearchStub, which also has EnrichWithUserRelations and other
        /// fields that this contract lacks.
        /// </summary>
        [DataMember]
        public bool EnrichWithTasks { get; set; }

        [DataMember]
        public bool EnrichWithUserDefinedCustomer { get; set; }

        [DataMember]
        public ProjectLifeCycle ProjectLifeCycle { get; set; }

        [DataMember]
        public bool InTimeFrame { get; set; }

        [DataMember]
        public string ProjectCode { get; set; }
    }
}
