/*
 * A user's balances on a day, returned as a list by EndLoadTimeAccounts; the user travels as a
 * nested UserProfileDto, and each figure is a double.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Core.Services.SummaryService.Dto
{
    /// <summary>A user's balances on a day.</summary>
    [DataContract]
    public class TimeAccountDto
    {
        [DataMember]
        public UserProfileDto User { get; set; }

        [DataMember]
        public double AnnualLeave { get; set; }

        [DataMember]
        public double PlannedLeaveDaysInYear { get; set; }

        [DataMember]
        public double SickDaysInYear { get; set; }

        /// <summary>
        /// These two balances are nullable and can be absent, unlike the other figures, which
        /// always carry a number.
        /// </summary>
        [DataMember]
        public double? TotalOvertimeUntilToday { get; set; }

        [DataMember]
        public double? UnplannedLeaveDaysInYear { get; set; }

        [DataMember]
        public double WorktimeInMonth { get; set; }
    }
}
