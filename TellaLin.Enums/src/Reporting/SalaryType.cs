/*
 * Combinable salary components as bit flags; no member is zero.
 */
using System;

namespace TellaLin.Enums.Reporting
{
    [Flags]
    public enum SalaryType
    {
        WorkingTimes = 1 << 0,
        MonthlyTimes = 1 << 1,
        SurchargedTimes = 1 << 2,
        FixedSalary = 1 << 3
    }
}
