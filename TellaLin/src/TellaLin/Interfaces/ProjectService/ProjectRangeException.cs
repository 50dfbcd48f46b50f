/*
 * The message shows the entry date and the project's start and end dates in the short date format
 * ("d") of the current culture.
 */
using System;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Interfaces.ProjectService
{
    [Serializable]
    public class ProjectRangeException : TellaLinException
    {
        public ProjectRangeException(string projectName, DateTime date, DateTime startDate, DateTime endDate)
            : base($"The entry of {date:d} lies outside the time frame of project {projectName} ({startDate:d} - {endDate:d}).")
        {
        }
    }
}
