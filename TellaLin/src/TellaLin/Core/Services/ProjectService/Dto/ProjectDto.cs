/*
 * A project as the project service returns it, with its Id inherited from EntityDto, descriptive
 * text, an optional time frame, an availability, and nested task and customer DTOs that are
 * serialized together with it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Enums.Projects;

namespace TellaLin.Core.Services.ProjectService.Dto
{
    [DataContract]
    public class ProjectDto : EntityDto
    {
        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public string ProjectDescription { get; set; }

        [DataMember]
        public string ProjectCode { get; set; }

        [DataMember]
        public bool IsProjectTimeLimited { get; set; }

        /// <summary>
        /// Both dates are nullable here, while ProjectStub uses DateTime.MinValue for a missing
        /// date.
        /// </summary>
        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public ProjectAvailability ProjectAvailability { get; set; }

        [DataMember]
        public List<TaskDto> TaskList { get; set; }

        [DataMember]
        public CustomerDto Customer { get; set; }
    }
}
