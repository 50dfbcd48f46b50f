/*
 * Runs each user's live time recording as a single ActiveTimeEntry row. Starting creates the row
 * and breaks are timed on it; commit stores a finished TimeEntry and restarts the row, end stores
 * and deletes it, and cancel deletes it. Every change goes through Change, which reads the row and
 * writes within one transaction.
 */
using System;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.TimeEntryLoggingService;

namespace TellaLin.Business
{
    public class TimeEntryLoggingService : ServiceBase, ITimeEntryLoggingService
    {
        public IActiveTimeEntry LoadActiveTimeEntry(ITellaLinConnection connection, Guid userId)
        {
            using (var mapper = CreateMapper(connection))
            {
                var active = Active(mapper, userId);
                // ProjectName is looked up here; a project that cannot be loaded leaves it null.
                if (active != null)
                    active.ProjectName = (mapper.FlatLoad(typeof(Project), active.ProjectId) as Project)?.ProjectName;
                return active;
            }
        }

        public void StartWorkTimeLogging(ITellaLinConnection connection, Guid userId, Guid projectId, Guid taskId, Guid customerId, string description)
            => StartWorkTimeLogging(connection, userId, projectId, taskId, customerId, description, TimeHelper.Now());

        /// <summary>As StartWorkTimeLogging, at the time that a terminal booked.</summary>
        public void StartWorkTimeLogging(ITellaLinConnection connection, Guid userId, Guid projectId, Guid taskId, Guid customerId, string description, DateTime logonTime)
        {
            Change(connection, userId, logonTime, (mapper, active, now) =>
            {
                // With no recording, a new one starts at now. With a running break, the break ends
                // and the recording continues. Otherwise nothing changes, and the given project,
                // task and customer are ignored.
                if (active == null)
                    mapper.FlatSave(new ActiveTimeEntry { UserId = userId, LogonTime = now, ProjectId = projectId, TaskId = taskId, CustomerId = customerId, Description = description });
                else if (EndBreak(active, now))
                    mapper.FlatSave(active);
            });
        }

        public void StartBreakTimeLogging(ITellaLinConnection connection, Guid userId)
        {
            Change(connection, userId, TimeHelper.Now(), (mapper, active, now) =>
            {
                // Without a recording, or while a break already runs, the call does nothing, so a
                // second break start keeps the first BreakStartTime.
                if (active == null || active.GetTimeEntryLoggingState() == TimeEntryLoggingState.BreakTimeLogging)
                    return;
                active.BreakStartTime = now;
                mapper.FlatSave(active);
            });
        }

        public void CommitLogging(ITellaLinConnection connection, Guid userId)
        {
            Change(connection, userId, TimeHelper.Now(), (mapper, active, now) =>
            {
                if (active == null)
                    return;
                // Splits the recording: the time so far is stored as an entry, then the row
                // restarts at now with no break time. The same project, task and customer keep
                // being recorded.
                Store(mapper, active, now);
                active.LogonTime = now;
                active.BreakTime100 = 0;
                active.BreakStartTime = active.BreakEndTime = DateTime.MinValue;
                mapper.FlatSave(active);
            });
        }

        public void EndLogging(ITellaLinConnection connection, Guid userId, out TimeSpan? overtime)
            => EndLogging(connection, userId, TimeHelper.Now(), out overtime);

        /// <summary>As EndLogging, at the time that a terminal booked.</summary>
        public void EndLogging(ITellaLinConnection connection, Guid userId, DateTime logoffTime, out TimeSpan? overtime)
        {
            // overtime is set to null here, and the change never assigns it.
            overtime = null;
            Change(connection, userId, logoffTime, (mapper, active, now) =>
            {
                if (active == null)
                    return;
                // The entry is stored before the row is deleted, and both happen in the same
                // transaction.
                Store(mapper, active, now);
                mapper.Delete(active);
            });
        }

        public void CancelLogging(ITellaLinConnection connection, Guid userId)
        {
            Change(connection, userId, TimeHelper.Now(), (mapper, active, now) =>
            {
                // Drops the recording without storing any entry.
                if (active != null)
                    mapper.Delete(active);
            });
        }

        /// <summary>
        /// Only the first matching row is used if a user has several.
        /// </summary>
        private static ActiveTimeEntry Active(ObjectMapper mapper, Guid userId) => mapper.Query<ActiveTimeEntry>().FirstOrDefault(a => a.UserId == userId);

        private void Change(ITellaLinConnection connection, Guid userId, DateTime now, Action<ObjectMapper, ActiveTimeEntry, DateTime> change)
        {
            using (var transaction = new Transaction(this, connection))
            {
                // The active row is loaded inside the transaction, so the read and the writes that
                // follow commit together.
                change(transaction.Mapper, Active(transaction.Mapper, userId), now);
                transaction.Commit();
            }
        }

        /// <summary>Ends a running break and counts its hours; false when none runs.</summary>
        private static bool EndBreak(ActiveTimeEntry active, DateTime now)
        {
            if (active.GetTimeEntryLoggingState() != TimeEntryLoggingState.BreakTimeLogging)
                return false;
            active.BreakEndTime = now;
            // Break hours add up as decimal hours: a break from 12:00 to 12:45 adds 0.75 to
            // BreakTime100.
            active.BreakTime100 += (now - active.BreakStartTime).TotalHours;
            return true;
        }

        /// <summary>Stores the recording from its logon until now as a work time entry.</summary>
        private static void Store(ObjectMapper mapper, ActiveTimeEntry active, DateTime now)
        {
            // A running break is ended at now first, so its length counts in the stored
            // BreakTime100. This also changes the active row.
            EndBreak(active, now);
            var entry = new TimeEntry
            {
                UserId = active.UserId,
                ProjectId = active.ProjectId,
                TaskId = active.TaskId,
                CustomerId = active.CustomerId,
                Description = active.Description,
                LogonTime = active.LogonTime,
                LogoffTime = now,
                Usage = TimeEntryType.WorkTime,
                BreakTime100 = active.BreakTime100
            };
            // Called after the times and break are set, so it works on the final values.
            entry.RecalcExactWorktime();
            mapper.FlatSave(entry);
        }
    }
}
