using System;
using TellaLin.Dao;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Interfaces.TimeEntryLoggingService
{
    /// <summary>The time recording of a user: one active entry at a time, stored as time entries.</summary>
    public interface ITimeEntryLoggingService
    {
        /// <summary>The user's active entry, or null.</summary>
        IActiveTimeEntry LoadActiveTimeEntry(ITellaLinConnection connection, Guid userId);

        /// <summary>Starts recording on the project, or ends a running break.</summary>
        void StartWorkTimeLogging(ITellaLinConnection connection, Guid userId, Guid projectId, Guid taskId, Guid customerId, string description);

        void StartBreakTimeLogging(ITellaLinConnection connection, Guid userId);

        /// <summary>Stores the time worked so far and goes on recording from now.</summary>
        void CommitLogging(ITellaLinConnection connection, Guid userId);

        /// <summary>Stores the active entry and ends the recording.</summary>
        void EndLogging(ITellaLinConnection connection, Guid userId, out TimeSpan? overtime);

        /// <summary>Drops the active entry without storing it.</summary>
        void CancelLogging(ITellaLinConnection connection, Guid userId);
    }
}
