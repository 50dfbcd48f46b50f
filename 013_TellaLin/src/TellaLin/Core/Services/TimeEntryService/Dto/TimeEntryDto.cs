using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.TimeEntryService.Dto
{
    [DataContract]
    public class TimeEntryDto : EntityDto
    {
        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public Guid TaskId { get; set; }

        /// <summary>A row that a time sheet shows but that is no entry (a weekend, a holiday, a missing day).</summary>
        [DataMember]
        public bool IsVirtual { get; set; }
    }
}
