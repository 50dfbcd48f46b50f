/*
 * A running time recording, returned by GetActiveTimeEntry and StartWorkTimeLogging and sent back
 * through ValidateAndSaveActiveTimeEntry; it has a logon time but no logoff time, unlike
 * TimeEntryDto.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.TimeEntryLoggingService.Dto
{
    [DataContract]
    public class ActiveTimeEntryDto : EntityDto
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public DateTime LogonTime { get; set; }

        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public Guid TaskId { get; set; }

        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
