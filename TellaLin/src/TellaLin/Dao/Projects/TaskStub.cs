/*
 * Serializable task record that adds a project id, a task name id and a description to the members
 * of EntityStub.
 */
using System;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Projects
{
    [Serializable]
    public class TaskStub : EntityStub, ITask
    {
        public Guid ProjectId { get; set; }
        public string TaskNameId { get; set; }
        public string Description { get; set; }
    }
}
