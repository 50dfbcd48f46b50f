/*
 * Only the user and the start and end of an entry, with no other entry fields.
 */
using System;

namespace TellaLin.Dao.TimeEntries
{
    public interface ITimeEntryRangeProjection
    {
        Guid UserId { get; set; }
        DateTime LogonTime { get; set; }
        DateTime LogoffTime { get; set; }
    }
}
