/*
 * Non-entity record of a project and task pairing with the time it was last used. It carries the
 * project dates, task and customer ids, and descriptions.
 */
using System;

namespace TellaLin.Dao.Projects
{
    public interface ILastUsedProject
    {
        Guid ProjectId { get; set; }
        string ProjectName { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        Guid TaskId { get; set; }
        string TaskNameId { get; set; }
        string TaskDescription { get; set; }
        string Description { get; set; }
        DateTime LastUsed { get; set; }
        Guid CustomerId { get; set; }

    }
}
