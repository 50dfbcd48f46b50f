/*
 * Tests the hour conversions and the logging-state extension of TimeEntryHelper without a
 * database. A minimal IActiveTimeEntry class lets each case set only the times it needs. The
 * conversions are checked in both viewing systems, including a round trip under a formatting
 * culture whose decimal separator differs from the UI culture's.
 */
using System;
using System.Globalization;
using System.Threading;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using Xunit;

namespace TellaLin.Tests
{
    public class TimeEntryHelperTests
    {
        /// <summary>
        /// A plain property holder; times it does not set stay at default(DateTime).
        /// </summary>
        private class ActiveEntry : IActiveTimeEntry
        {
            public Guid Id { get; set; }
            public bool IsNew { get; set; }
            public Guid UserId { get; set; }
            public DateTime LogonTime { get; set; }
            public Guid ProjectId { get; set; }
            public string ProjectName { get; set; }
            public Guid TaskId { get; set; }
            public Guid CustomerId { get; set; }
            public string Description { get; set; }
            public double BreakTime100 { get; set; }
            public DateTime BreakStartTime { get; set; }
            public DateTime BreakEndTime { get; set; }
        }

        [Fact]
        public void LoggingStateFollowsTheBreakTimes()
        {
            var morning = new DateTime(2026, 3, 2, 8, 0, 0);
            // The extension is called on a null reference and returns NoActiveEntry rather than
            // throwing.
            Assert.Equal(TimeEntryLoggingState.NoActiveEntry, ((IActiveTimeEntry)null).GetTimeEntryLoggingState());
            Assert.Equal(TimeEntryLoggingState.WorkTimeLogging, new ActiveEntry { LogonTime = morning }.GetTimeEntryLoggingState());
            // A break start without a break end gives BreakTimeLogging. Setting both times returns
            // the entry to WorkTimeLogging.
            Assert.Equal(TimeEntryLoggingState.BreakTimeLogging,
                new ActiveEntry { LogonTime = morning, BreakStartTime = morning.AddHours(4) }.GetTimeEntryLoggingState());
            Assert.Equal(TimeEntryLoggingState.WorkTimeLogging,
                new ActiveEntry { LogonTime = morning, BreakStartTime = morning.AddHours(4), BreakEndTime = morning.AddHours(4.5) }.GetTimeEntryLoggingState());
        }

        [Fact]
        public void HoursShowInBothViewingSystemsAndReadBack()
        {
            // System60 writes hours and minutes, so 7.5 becomes "7:30". Negative values read back
            // unchanged, and zero shows as a single space.
            Assert.Equal("7:30", TimeEntryHelper.ToString(7.5, ViewingSystem.System60));
            Assert.Equal(7.5, TimeEntryHelper.ToValue("7:30", ViewingSystem.System60));
            Assert.Equal(-1.5, TimeEntryHelper.ToValue(TimeEntryHelper.ToString(-1.5, ViewingSystem.System60), ViewingSystem.System60));
            Assert.Equal(" ", TimeEntryHelper.ToString(0, ViewingSystem.System60));
            // Leave survives the conversion to a usage and back.
            Assert.Equal(TimeEntryType.Leave, TimeEntryHelper.ToTimeEntryType(TimeEntryType.Leave.ToTimeEntryUsage()));
        }

        [Fact]
        public void DecimalHoursReadBackWhereTheUiLanguageHasAnotherSeparator()
        {
            var thread = Thread.CurrentThread;
            var (culture, uiCulture) = (thread.CurrentCulture, thread.CurrentUICulture);
            try
            {
                (thread.CurrentCulture, thread.CurrentUICulture) = (new CultureInfo("de-DE"), new CultureInfo("en-US"));
                Assert.Equal(7.25, TimeEntryHelper.ToValue(TimeEntryHelper.ToString(7.25, ViewingSystem.System100), ViewingSystem.System100));
            }
            finally
            {
                (thread.CurrentCulture, thread.CurrentUICulture) = (culture, uiCulture);
            }
        }
    }
}
