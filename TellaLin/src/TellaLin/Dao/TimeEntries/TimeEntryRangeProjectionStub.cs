/*
 * Serializable ITimeEntryRangeProjection carrying only a user id and a logon and logoff time;
 * LogonTime is backed by the field named logonDate, which holds the full DateTime value.
 */
using System;

namespace TellaLin.Dao.TimeEntries
{
    [Serializable]
    public class TimeEntryRangeProjectionStub : ITimeEntryRangeProjection
    {
        private Guid userId;
        private DateTime logonDate;
        private DateTime logoffTime;

        public Guid UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public DateTime LogonTime
        {
            get { return logonDate; }
            set { logonDate = value; }
        }

        public DateTime LogoffTime
        {
            get { return logoffTime; }
            set { logoffTime = value; }
        }
    }
}
