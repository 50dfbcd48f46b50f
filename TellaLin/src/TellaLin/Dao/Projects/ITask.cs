/*
 * A task entity tied to a project through ProjectId, with a name id and a description;
 * ProjectStub.TaskList holds these.
 */
using System;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Projects
{
    public interface ITask : IEntity
    {
        Guid ProjectId { get; set; }
        string TaskNameId { get; set; }
        string Description { get; set; }
    }
}
