/*
 * A project row: a unique name, optional text and code, dates, an hour limit, a customer link, and
 * its life-cycle and availability states.
 */
using System;
using PrilaVia.Data;
using TellaLin.Enums.Projects;

namespace TellaLin.Common.DataAccess
{
    [Table("TP_PROJECTS")]
    public class Project : Entity
    {
        [PropertyName("PROJECTNAME"), PropertyLength(255), Required, Unique]
        public string ProjectName { get; set; }

        [PropertyName("PROJECTDESCRIPTION"), PropertyLength(255)]
        public string ProjectDescription { get; set; }

        [PropertyName("PROJECTCODE"), PropertyLength(32)]
        public string ProjectCode { get; set; }

        /// <summary>
        /// Start and end are not Required and not nullable, so an unset date is DateTime.MinValue
        /// rather than null.
        /// </summary>
        [PropertyName("STARTDATE")]
        public DateTime StartDate { get; set; }

        [PropertyName("ENDDATE")]
        public DateTime EndDate { get; set; }

        /// <summary>Hours that all entries on the project may add up to; null is no limit.</summary>
        [PropertyName("MAXWORKINGTIME")]
        public double? MaxWorkingTime { get; set; }

        /// <summary>
        /// Not Required, so a project with no customer keeps Guid.Empty here.
        /// </summary>
        [PropertyName("CUSTOMERID")]
        [ForeignKey(typeof(Customer), "Id")]
        public Guid CustomerId { get; set; }

        /// <summary>
        /// A new Project starts as Active unless the caller sets another state.
        /// </summary>
        [PropertyName("PROJECTLIFECYCLE"), Required]
        public ProjectLifeCycle ProjectLifeCycle { get; set; } = ProjectLifeCycle.Active;

        /// <summary>
        /// No initializer, so a new project gets the enum's zero value.
        /// </summary>
        [PropertyName("PROJECTAVAILABILITY"), Required]
        public ProjectAvailability ProjectAvailability { get; set; }

        public override IValueObject CreateNewObject() => new Project();
    }
}
