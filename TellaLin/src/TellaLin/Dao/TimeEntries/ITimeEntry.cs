/*
 * Stored, audited time entry that adds owner, project, task, customer, description, usage type and
 * three time amounts to the start, end and duration of ITimeEntryEssentials.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries
{
    public interface ITimeEntry : ITimeEntryEssentials, IAuditEntity
    {
        Guid UserId { get; set; }
        Guid ProjectId { get; set; }
        Guid TaskId { get; set; }
        Guid CustomerId { get; set; }
        string Description { get; set; }
        TimeEntryType Usage { get; set; }
        double WorkTime100 { get; set; }
        double BreakTime100 { get; set; }
        double CutTime100 { get; set; }
    }
}
