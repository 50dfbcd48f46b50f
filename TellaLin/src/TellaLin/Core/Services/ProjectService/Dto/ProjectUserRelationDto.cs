using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.ProjectService.Dto
{
    /// <summary>A user (Id) to whom a project is available.</summary>
    [DataContract]
    public class ProjectUserRelationDto : EntityDto
    {
        [DataMember]
        public Guid ProjectId { get; set; }
    }
}
