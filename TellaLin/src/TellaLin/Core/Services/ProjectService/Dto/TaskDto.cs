/*
 * A task of a project as listed in ProjectDto.TaskList, with a name id, description, code and
 * deletion flag next to the inherited Id.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.ProjectService.Dto
{
    [DataContract]
    public class TaskDto : EntityDto
    {
        [DataMember]
        public string TaskNameId { get; set; }

        [DataMember]
        public string TaskDescription { get; set; }

        [DataMember]
        public string TaskCode { get; set; }

        [DataMember]
        public bool IsDeleted { get; set; }
    }
}
