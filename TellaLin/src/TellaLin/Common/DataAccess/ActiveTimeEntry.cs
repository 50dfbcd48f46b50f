/*
 * The row of a recording that runs now for a user, linked to a user and a project, with the logon
 * time, an optional task, customer and text, and the break state; the mapper stores each property
 * in the column its attribute names. Each Guid column that is not Required holds Guid.Empty when
 * it is left unset.
 */
using System;
using PrilaVia.Data;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Common.DataAccess
{
    /// <summary>The recording that runs for a user; a break runs while BreakStartTime is after BreakEndTime.</summary>
    [Table("TP_ACTIVETIMEENTRIES")]
    public class ActiveTimeEntry : Entity, IActiveTimeEntry
    {
        /// <summary>
        /// Unique on USERID gives a user at most one running recording at a time.
        /// </summary>
        [PropertyName("USERID"), Required, Unique]
        [ForeignKey(typeof(User), "Id")]
        public Guid UserId { get; set; }

        [PropertyName("LOGONTIME"), Required]
        public DateTime LogonTime { get; set; }

        [PropertyName("PROJECTID"), Required]
        [ForeignKey(typeof(Project), "Id")]
        public Guid ProjectId { get; set; }

        /// <summary>
        /// Ignore keeps ProjectName out of the table, so a loaded row has it null until code sets
        /// it.
        /// </summary>
        [Ignore]
        public string ProjectName { get; set; }

        [PropertyName("TASKID")]
        public Guid TaskId { get; set; }

        [PropertyName("CUSTOMERID")]
        public Guid CustomerId { get; set; }

        [PropertyName("DESCRIPTION"), PropertyLength(255)]
        public string Description { get; set; }

        /// <summary>
        /// Required and kept with the row, so break time counted so far stays stored alongside the
        /// running break times.
        /// </summary>
        [PropertyName("BREAKTIME100"), Required]
        public double BreakTime100 { get; set; }

        [PropertyName("BREAKSTARTTIME")]
        public DateTime BreakStartTime { get; set; }

        [PropertyName("BREAKENDTIME")]
        public DateTime BreakEndTime { get; set; }

        public override IValueObject CreateNewObject() => new ActiveTimeEntry();
    }
}
