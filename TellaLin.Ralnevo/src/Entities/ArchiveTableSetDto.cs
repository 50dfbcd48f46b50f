/*
 * Carries one archived time-logging record across a data contract: the transponder and user it
 * came from, when it was logged, created and processed, where it was booked, the outcome with any
 * error text, and the reporting device. Processed is nullable, so a record can be serialized
 * without a processing time.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.Entities
{
    [DataContract]
    public class ArchiveTableSetDto : EntityDto
    {
        [DataMember]
        public TimeEntryUsage Usage { get; set; }


        [DataMember]
        public string TransponderId { get; set; }

        [DataMember]
        public DateTime LoggedTime { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string SaveAsName { get; set; }

        [DataMember]
        public DateTime Created { get; set; }

        [DataMember]
        public DateTime? Processed { get; set; }

        [DataMember]
        public string BookedTo { get; set; }

        [DataMember]
        public string Error { get; set; }

        [DataMember]
        public LoggingResult Result { get; set; }

        [DataMember]
        public string SerialNr { get; set; }

        [DataMember]
        public string Device { get; set; }
    }
}
