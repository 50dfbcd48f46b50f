/*
 * The input of ValidateAndSaveTimeEntrySeries: one project, task and customer, plus a start and an
 * end, each given as a date paired with a TimeOfDay value.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.TimeEntryService.Dto
{
    /// <summary>Whole or half days from LogonDate to LogoffDate booked on one project.</summary>
    [DataContract]
    public class TimeEntrySeriesDto
    {
        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public Guid TaskId { get; set; }

        [DataMember]
        public Guid CustomerId { get; set; }

        /// <summary>
        /// The date marks the day, and LogonTimeOfDay next to it tells whether that first day is
        /// whole or half.
        /// </summary>
        [DataMember]
        public DateTime LogonDate { get; set; }

        [DataMember]
        public TimeOfDay LogonTimeOfDay { get; set; }

        [DataMember]
        public DateTime LogoffDate { get; set; }

        [DataMember]
        public TimeOfDay LogoffTimeOfDay { get; set; }
    }
}
