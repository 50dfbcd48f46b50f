/*
 * Entity that carries the usual entry fields and adds a start and end TimeOfDay pair next to the
 * full LogonTime and LogoffTime dates.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries
{
    public interface ITimeEntrySeries : IEntity
    {
        Guid ProjectId { get; set; }
        Guid TaskId { get; set; }
        Guid UserId { get; set; }
        DateTime LogonTime { get; set; }
        DateTime LogoffTime { get; set; }
        double Duration100 { get; set; }
        bool IsPaid { get; set; }
        TimeEntryType Usage { get; set; }
        double BreakTime100 { get; set; }
        string Description { get; set; }
        Guid CustomerId { get; set; }
        /// <summary>
        /// A TimeOfDay pair kept in addition to the DateTime values above.
        /// </summary>
        TimeOfDay LogonTimeOfDay { get; set; }
        TimeOfDay LogoffTimeOfDay { get; set; }
    }
}
