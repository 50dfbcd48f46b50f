/*
 * Name and fixed identifier for the default project.
 */
using System;

namespace TellaLin.Enums.Projects
{
    public static class ProjectDefaults
    {
        public const string DEFAULT_PROJECT = "NN";

        /// <summary>
        /// A Guid cannot be const, so this field is static readonly.
        /// </summary>
        public static readonly Guid DEFAULT_PROJECT_ID =
            new Guid("28DFC870-6996-4615-A699-97F844CB1139");
    }
}
