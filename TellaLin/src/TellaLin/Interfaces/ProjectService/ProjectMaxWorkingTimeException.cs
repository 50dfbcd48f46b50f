/*
 * The message carries the project name and both hour figures rounded to two decimals, e.g. 40 and
 * 42.5 appear as 40.00 and 42.50.
 */
using System;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Interfaces.ProjectService
{
    [Serializable]
    public class ProjectMaxWorkingTimeException : TellaLinException
    {
        public ProjectMaxWorkingTimeException(string projectName, double maxWorkingTime, double workingTime)
            : base($"Project {projectName} may take {maxWorkingTime:0.00} hours; with these entries it would take {workingTime:0.00}.")
        {
        }
    }
}
