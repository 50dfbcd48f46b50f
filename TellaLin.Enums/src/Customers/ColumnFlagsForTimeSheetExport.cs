/*
 * Combinable flags choosing which columns a time-sheet export includes, one bit per column.
 */
using System;

namespace TellaLin.Enums.Customers
{
    [Flags]
    public enum ColumnFlagsForTimeSheetExport
    {
        /// <summary>
        /// None has the value 1 rather than zero, so an all-clear value of 0 matches no named
        /// member.
        /// </summary>
        None = 1 << 0,

        Date = 1 << 1,

        Weekday = 1 << 2,

        Description = 1 << 3,

        Project = 1 << 4,

        Task = 1 << 5,

        StartTime = 1 << 6,

        EndTime = 1 << 7,

        WorkingTime = 1 << 8,

        BreakTime = 1 << 9,

        Leave = 1 << 10,

        Flexitime = 1 << 11,

        Sick = 1 << 12,

        Journey = 1 << 13,

        HourlyRate = 1 << 14
    }
}
