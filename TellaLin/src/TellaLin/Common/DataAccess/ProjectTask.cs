/*
 * A task row that belongs to one required project and holds a name entry and an optional
 * description.
 */
using System;
using PrilaVia.Data;

namespace TellaLin.Common.DataAccess
{
    [Table("TP_TASKS")]
    public class ProjectTask : Entity
    {
        [PropertyName("PROJECTID"), Required]
        [ForeignKey(typeof(Project), "Id")]
        public Guid ProjectId { get; set; }

        /// <summary>
        /// Required, but not unique, so two tasks may share the same name entry.
        /// </summary>
        [PropertyName("TASKNAMEID"), PropertyLength(255), Required]
        public string TaskNameId { get; set; }

        [PropertyName("DESCRIPTION"), PropertyLength(255)]
        public string Description { get; set; }

        public override IValueObject CreateNewObject() => new ProjectTask();
    }
}
