using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.WorkModelService.Dto
{
    /// <summary>A day of a work model: when work begins, the hours with and without breaks, and whether it is a workday.</summary>
    [DataContract]
    public class WorkdayDto
    {
        [DataMember]
        public DateTime BeginOfWork { get; set; }

        [DataMember]
        public double EstimatedDuration { get; set; }

        [DataMember]
        public double WorkingTime { get; set; }

        [DataMember]
        public bool HasToWork { get; set; }
    }
}
