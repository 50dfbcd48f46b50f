/*
 * A finished time entry of a user on a project, with an optional task, customer and text. It holds
 * logon and logoff times, its usage type and four required numeric columns for duration, work,
 * break and cut time.
 */
using System;
using PrilaVia.Data;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Common.DataAccess
{
    [Table("TP_TIMEENTRIES")]
    public class TimeEntry : Entity, ITimeEntry
    {
        [PropertyName("USERID"), Required]
        [ForeignKey(typeof(User), "Id")]
        public Guid UserId { get; set; }

        [PropertyName("PROJECTID"), Required]
        [ForeignKey(typeof(Project), "Id")]
        public Guid ProjectId { get; set; }

        [PropertyName("TASKID")]
        public Guid TaskId { get; set; }

        [PropertyName("CUSTOMERID")]
        public Guid CustomerId { get; set; }

        [PropertyName("DESCRIPTION"), PropertyLength(255)]
        public string Description { get; set; }

        [PropertyName("LOGONTIME"), Required]
        public DateTime LogonTime { get; set; }

        /// <summary>
        /// Not Required and not nullable, so an unset logoff time is DateTime.MinValue.
        /// </summary>
        [PropertyName("LOGOFFTIME")]
        public DateTime LogoffTime { get; set; }

        /// <summary>
        /// Usage is stored in its own column, so the same row shape holds every TimeEntryType.
        /// </summary>
        [PropertyName("USAGE"), Required]
        public TimeEntryType Usage { get; set; }

        /// <summary>
        /// The four numeric columns are Required doubles, so each one is stored, with 0 when it was
        /// never set.
        /// </summary>
        [PropertyName("DURATION100"), Required]
        public double Duration100 { get; set; }

        [PropertyName("WORKTIME100"), Required]
        public double WorkTime100 { get; set; }

        [PropertyName("BREAKTIME100"), Required]
        public double BreakTime100 { get; set; }

        [PropertyName("CUTTIME100"), Required]
        public double CutTime100 { get; set; }

        public override IValueObject CreateNewObject() => new TimeEntry();
    }
}
