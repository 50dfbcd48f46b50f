/*
 * Records a working day for anna through TpCommand, with a new database for each test. The program
 * reads the clock, so ShiftBack moves a column of the active entry back in the database and lets
 * hours pass at once. Entries reads the stored entries ordered by logon time.
 */
using System;
using System.Linq;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using Xunit;

namespace TellaLin.Tests
{
    public class TimeRecordingTests
    {
        private static readonly string[] Anna = { "principal:anna", "pwd:secret" };
        private readonly TpCommandDatabase database = new TpCommandDatabase();

        /// <summary>
        /// Puts anna's principal and password in front of the given arguments.
        /// </summary>
        private string Run(params string[] args) => database.Run(Anna.Concat(args).ToArray());

        /// <summary>
        /// Sets the named column to now minus the given hours on every active entry row.
        /// </summary>
        private void ShiftBack(string column, double hours)
            => database.Execute($"UPDATE TP_ACTIVETIMEENTRIES SET {column} = @p01", DateTime.Now.AddHours(-hours));

        private TimeEntry[] Entries()
        {
            using (var mapper = OBM.CreateMapper(new TellaLinConnection(database.ConnectionString)))
                return mapper.Query<TimeEntry>().OrderBy(e => e.LogonTime).ToArray();
        }

        [Fact]
        public void DayWithBreakCommitAndEndIsStored()
        {
            Assert.StartsWith("Recording started by anna on project Website, task Design of the pages at ", Run("project:Website", "task:Design", "desc:Pages", "start"));
            // Moving the logon back three hours makes the state report "Hours worked: 03:00:".
            ShiftBack("LOGONTIME", 3);
            var working = Run("state");
            Assert.StartsWith("anna is working on project Website since ", working);
            Assert.Contains("Hours worked: 03:00:", working);
            Assert.Contains("Description: Pages", working);

            Assert.StartsWith("Break started by anna at ", Run("break"));
            // The break is set to have begun half an hour ago. "start" ends the break, and the
            // state then shows 3 − 0.5 = 2.50 h.
            ShiftBack("BREAKSTARTTIME", 0.5);
            Assert.StartsWith("anna is on a break since ", Run("state"));
            Run("start");
            Assert.Contains("(2.50 h)", Run("state"));

            // The commit stores the first entry. Moving the logon back one hour gives the second
            // entry its length, and "end" stores it.
            Assert.StartsWith("Work committed by anna at ", Run("commit"));
            ShiftBack("LOGONTIME", 1);
            Assert.StartsWith("Recording ended by anna at ", Run("end"));
            Assert.Equal("No time is being recorded for anna.", Run("state"));

            var entries = Entries();
            Assert.Equal(2, entries.Length);
            // The first entry has 3 hours of duration minus 0.5 of break, giving 2.5 of work. The
            // second has 1 hour and keeps the description "Pages".
            Assert.Equal(3.0, entries[0].Duration100, 2);
            Assert.Equal(0.5, entries[0].BreakTime100, 2);
            Assert.Equal(2.5, entries[0].WorkTime100, 2);
            Assert.Equal(1.0, entries[1].Duration100, 2);
            Assert.Equal(1.0, entries[1].WorkTime100, 2);
            Assert.Equal("Pages", entries[1].Description);
        }

        [Fact]
        public void CancelDropsTheRecording()
        {
            Run("start");
            Assert.StartsWith("Recording cancelled by anna at ", Run("cancel"));
            // A second cancel finds no recording, and no entry is stored.
            Assert.Equal("No time is being recorded for anna.", Run("cancel"));
            Assert.Empty(Entries());
        }

        [Fact]
        public void CommandsWithoutRecordingSaySo()
        {
            foreach (var command in new[] { "break", "commit", "end", "cancel" })
                Assert.Equal("No time is being recorded for anna.", Run(command));
        }

        [Fact]
        public void LeaderRecordsForTheMemberOfHerTeam()
        {
            // With identity:ben, anna starts the recording for ben, so ben's state shows it while
            // anna's shows none.
            Assert.StartsWith("Recording started by anna for ben on project NN at ", Run("identity:ben", "start"));
            Assert.StartsWith("ben is working on project NN since ", database.Run("principal:ben", "pwd:secret", "state"));
            Assert.Equal("No time is being recorded for anna.", Run("state"));
            Assert.Equal("User 'admin' not found.", Run("identity:admin", "state"));
        }
    }
}
