/*
 * Seeds finished time entries directly into a new database, runs TpCommand recalcAll as admin and
 * checks the monthly summaries it writes for Anna and Ben. A second test shows that a user without
 * administration rights is refused.
 */
using System;
using System.Linq;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Enums.TimeEntries;
using Xunit;

namespace TellaLin.Tests
{
    public class RecalcAllTests
    {
        private static readonly Guid Anna = new Guid("6a1d8e2c-0b6e-4a57-9a55-1f0e7c3b5a01");
        private static readonly Guid Ben = new Guid("6a1d8e2c-0b6e-4a57-9a55-1f0e7c3b5a02");
        private static readonly Guid Website = new Guid("9d4ab15f-3e91-4d8a-8d88-4c3a0f6e8d01");
        private readonly TpCommandDatabase database = new TpCommandDatabase();

        private ObjectMapper Mapper() => OBM.CreateMapper(new TellaLinConnection(database.ConnectionString));

        /// <summary>
        /// Saves a closed entry on project Website whose duration and work time both equal the
        /// given hours, with a selectable entry type.
        /// </summary>
        private void Book(ObjectMapper mapper, Guid user, DateTime start, double hours, TimeEntryType usage = TimeEntryType.WorkTime)
            => mapper.FlatSave(new TimeEntry { UserId = user, ProjectId = Website, LogonTime = start, LogoffTime = start.AddHours(hours), Usage = usage, Duration100 = hours, WorkTime100 = hours });

        [Fact]
        public void SummariesOfEveryUserAreRecomputed()
        {
            using (var mapper = Mapper())
            {
                Book(mapper, Anna, new DateTime(2026, 10, 5, 8, 0, 0), 8);
                Book(mapper, Anna, new DateTime(2026, 10, 6, 8, 0, 0), 8, TimeEntryType.Leave);
                Book(mapper, Anna, new DateTime(2026, 11, 2, 8, 0, 0), 9);
                Book(mapper, Ben, new DateTime(2026, 11, 3, 8, 0, 0), 8, TimeEntryType.Sickness);
            }

            // Each output line names one user. The text after the first colon and its following
            // space is kept, for example "Anna Berg (anna)".
            var output = database.Run("principal:admin", "pwd:admin", "recalcAll");

            Assert.Equal(new[] { "Administrator (admin)", "Anna Berg (anna)", "Ben Kurz (ben)" },
                output.Split('\n').Select(l => l.Substring(l.IndexOf(':') + 2)).ToArray());
            using (var mapper = Mapper())
            {
                var anna = mapper.Query<Summary>().Where(s => s.UserId == Anna).OrderBy(s => s.Date).ToArray();
                // October's summary is dated the first of the month. Its work time is 16, from the
                // 8 hours worked plus the 8 hours of leave, against a target of 22 × 8 with one
                // leave day.
                Assert.Equal(new DateTime(2026, 10, 1), anna[0].Date);
                Assert.Equal(16, anna[0].WorkTime100, 2);
                Assert.Equal(22 * 8, anna[0].TargetTime100, 2);
                Assert.Equal(1, anna[0].LeaveDays);
                // November's total overtime carries October's: 9 − 21 × 8 for November plus 16 −
                // 22 × 8 from October.
                Assert.Equal(9 - 21 * 8 + 16 - 22 * 8, anna[1].TotalOvertime100, 2);
                var ben = mapper.Query<Summary>().Single(s => s.UserId == Ben && s.Date == new DateTime(2026, 11, 1));
                Assert.Equal(1, ben.SickDays);
            }
        }

        [Fact]
        public void UserWithoutAdministrationIsRefused()
        {
            Assert.Equal("The user has no sufficient rights for this action.", database.Run("principal:anna", "pwd:secret", "recalcAll"));
        }
    }
}
