/*
 * Entity describing a time entry series: project, task, user and customer ids, logon and logoff
 * times with their TimeOfDay values, duration and break time values, a paid flag, the usage type
 * and a description.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries
{
    public class TimeEntrySeriesStub : EntityStub, ITimeEntrySeries
    {
        public Guid ProjectId { get; set; }
        public Guid TaskId { get; set; }
        public Guid UserId { get; set; }
        public DateTime LogonTime { get; set; }
        public DateTime LogoffTime { get; set; }
        public double Duration100 { get; set; }
        public bool IsPaid { get; set; }
        public TimeEntryType Usage { get; set; }
        public double BreakTime100 { get; set; }
        public string Description { get; set; }
        public Guid CustomerId { get; set; }
        public TimeOfDay LogonTimeOfDay { get; set; }
        public TimeOfDay LogoffTimeOfDay { get; set; }
    }
}
