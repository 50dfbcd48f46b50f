/*
 * Combinable bit flags for record kinds, with Undefined as the empty set.
 */
using System;

namespace TellaLin.Enums.CustomFields
{
    [Flags]
    public enum SourceData
    {
        Undefined = 0,
        Employee = 1,
        Project = 2,
        Task = 4,
        Customer = 8,
        ActiveTimeEntry = 16,
        TimeEntry = 32,
        UserGroup = 64,
        /// <summary>
        /// Same value as UserGroup, so both names set and test the same bit.
        /// </summary>
        Team = 64,
        Department = 128,
        Branch = 256,
        MonthlySummary = 512
    }
}
