/*
 * Runs the command-line csvimport against a fresh TpCommandDatabase with a small sheet and checks
 * what ends up stored. Import writes the sheet into the database's folder and runs the program
 * with a login, the file and any extra arguments. All reads every stored row of one type back. The
 * theory compares the three import modes. The facts check that a project's time frame or hour
 * limit refuses the import, and that wrong input gets the program's messages.
 */
using System;
using System.IO;
using System.Linq;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using Xunit;

namespace TellaLin.Tests
{
    public class CsvImportTests
    {
        /// <summary>
        /// The import reports four rows, so the row with only a date and a day is not counted. A
        /// break is given either as h:mm or as decimal hours with a comma: the first row gives
        /// 16:30 − 08:00 − 0:30 = 8.0 hours and the second 17:00 − 09:00 − 0.75 = 7.25 hours. The
        /// last row is out of date order, and it is the only row with a customer and with project
        /// Intranet.
        /// </summary>
        private const string Sheet =
            "Date;Day;Project;Task;Description;Start;End;Break;CustomerName\n" +
            "2026-12-01;Tue;Website;Design;Mockups;08:00;16:30;0:30;\n" +
            "2026-12-02;Wed;Website;Programming;Pages;09:00;17:00;0,75;\n" +
            "2026-12-03;Thu;Website;Testing;Tests;08:00;12:00;;\n" +
            "2026-12-05;Sat;;;;;;;\n" +
            "2026-12-04;Fri;Intranet;Setup;Server;10:00;14:00;0:15;Beispiel AG\n";

        private readonly TpCommandDatabase database = new TpCommandDatabase();

        private string Import(params string[] args)
        {
            var file = Path.Combine(database.Root, "sheet.csv");
            File.WriteAllText(file, Sheet);
            // csvimport always comes last, so any mode argument sits between the file and the
            // command.
            return database.Run(new[] { "principal:anna", "pwd:secret", "file:" + file }.Concat(args).Concat(new[] { "csvimport" }).ToArray());
        }

        private T[] All<T>()
        {
            using (var mapper = OBM.CreateMapper(new TellaLinConnection(database.ConnectionString)))
                return mapper.Query<T>().ToArray();
        }

        [Theory]
        [InlineData("Create", 4, "Intranet", "Testing,Setup", "Beispiel AG")]
        [InlineData("CreateTasks", 3, "", "Testing", "")]
        [InlineData("Update", 2, "", "", "")]
        public void ModesMakeWhatTheyAllow(string mode, int entries, string newProject, string newTasks, string newCustomer)
        {
            Assert.EndsWith("Importing 4 rows.", Import("importmode:" + mode));

            // The rows are sorted by logon time because the sheet is not in date order, so
            // stored[0] and stored[1] are the two Website rows.
            var stored = All<TimeEntry>().OrderBy(e => e.LogonTime).ToArray();
            Assert.Equal(entries, stored.Length);
            Assert.Equal(new DateTime(2026, 12, 1, 8, 0, 0), stored[0].LogonTime);
            Assert.Equal(8.0, stored[0].WorkTime100, 2);
            Assert.Equal(7.25, stored[1].WorkTime100, 2);
            // Except removes the names the test treats as present before the import. Create adds
            // Intranet, Setup and Testing. CreateTasks adds only Testing and stores no entry for
            // the Intranet row. Update adds nothing and stores only the rows whose project and
            // task already exist.
            Assert.Equal(newProject, string.Join(",", All<Project>().Select(p => p.ProjectName).Except(new[] { "NN", "Website" })));
            Assert.Equal(newTasks, string.Join(",", All<ProjectTask>().Select(t => t.TaskNameId).Except(new[] { "Design", "Programming" })));
            Assert.Equal(newCustomer, string.Join(",", All<Customer>().Select(c => c.CustomerName).Except(new[] { "Muster GmbH" })));
            // With four entries, the last one by logon time is the Intranet row, and it must point
            // at the customer that the import created.
            if (entries == 4)
                Assert.Equal(All<Customer>().Single(c => c.CustomerName == "Beispiel AG").Id, stored[3].CustomerId);
        }

        [Fact]
        public void RowOutsideTheProjectsTimeFrameIsRefused()
        {
            // Website now starts a day after the first row, so that row falls outside its time
            // frame, and no entry at all may be stored.
            database.Execute("UPDATE TP_PROJECTS SET STARTDATE = @p01, ENDDATE = @p02 WHERE PROJECTNAME = 'Website'", new DateTime(2026, 12, 2), new DateTime(2026, 12, 31));

            Assert.Contains("lies outside the time frame of project Website", Import());
            Assert.Empty(All<TimeEntry>());
        }

        [Fact]
        public void ProjectOverItsLimitIsRefused()
        {
            // Ten hours is less than the 8.0 + 7.25 = 15.25 hours of the two rows that Update
            // stores. Replace turns a decimal comma into a point, whatever the culture.
            database.Execute("UPDATE TP_PROJECTS SET MAXWORKINGTIME = 10 WHERE PROJECTNAME = 'Website'");

            Assert.Contains("Project Website may take 10.00 hours", Import("importmode:Update").Replace(',', '.'));
            Assert.Empty(All<TimeEntry>());
        }

        [Fact]
        public void MissingFileAndWrongModeGetTheProgramsMessages()
        {
            Assert.Equal("No file to import: give it with file:<path>.", database.Run("principal:anna", "pwd:secret", "csvimport"));
            Assert.Equal("Unknown import mode: use Create, CreateTasks or Update.", Import("importmode:Wrong"));
        }
    }
}
