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

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public string TaskName { get; set; }

        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public DateTime LogonTime { get; set; }

        [DataMember]
        public DateTime LogoffTime { get; set; }

        [DataMember]
        public double BreakTime100 { get; set; }

        /// <summary>A row that a time sheet shows but that is no entry (a weekend, a holiday, a missing day).</summary>
        [DataMember]
        public bool IsVirtual { get; set; }
    }
}
