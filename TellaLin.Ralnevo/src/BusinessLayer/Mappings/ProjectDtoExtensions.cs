/*
 * Builds display strings for projects, tasks and customers, and checks whether a project applies
 * on a given date.
 */
using System;

using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;

namespace TellaLin.Ralnevo.BusinessLayer.Mappings
{
    public static class ProjectDtoExtensions
    {
        /// <summary>
        /// A missing description gives just the name, such as "P1"; otherwise the result is "P1, "
        /// followed by the description.
        /// </summary>
        public static string GetProjectDisplayName(this ProjectDto project)
        {
            if (string.IsNullOrEmpty(project.ProjectDescription))
                return project.ProjectName;

            return project.ProjectName + ", " + project.ProjectDescription;
        }

        public static string GetTaskDisplayName(this TaskDto task)
        {
            // Without a TaskNameId only the description is shown, with no separator.
            if (string.IsNullOrEmpty(task.TaskNameId))
                return task.TaskDescription;

            return task.TaskNameId + ", " + task.TaskDescription;
        }

        public static string GetCustomerDisplayName(this CustomerDto customer)
        {
            return customer.CustomerRefNr + ", " + customer.CustomerName;
        }

        public static bool IsValidForReferenceDate(this ProjectDto project, DateTime? referenceDate = null)
        {
            // No date, a null project, or a project without a time limit all count as valid.
            if (!referenceDate.HasValue || project is null || !project.IsProjectTimeLimited) return true;
            // Both bounds are inclusive, so a reference equal to EndDate is still valid.
            if (referenceDate >= project.StartDate && referenceDate <=  project.EndDate)
                return true;

            return false;
        }
    }
}
