/*
 * Entity for an entry a user is still recording: its start, its project, task and customer, and a
 * break tracked by start, end and a BreakTime100 amount.
 */
using System;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.TimeEntries
{
    public interface IActiveTimeEntry : IEntity
    {
        Guid UserId { get; set; }
        DateTime LogonTime { get; set; }
        Guid ProjectId { get; set; }
        string ProjectName { get; set; }
        Guid TaskId { get; set; }
        Guid CustomerId { get; set; }
        string Description { get; set; }
        double BreakTime100 { get; set; }
        DateTime BreakStartTime { get; set; }
        DateTime BreakEndTime { get; set; }
    }
}
