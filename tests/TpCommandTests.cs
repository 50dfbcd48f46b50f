/*
 * TpCommandDatabase gives each instance its own temporary root with an ini file. It builds the
 * core schema with CoreDatabaseSetup and then runs demo.sql. Run starts TpCommand.exe under mono
 * with TELLALIN_SETTINGS_ROOT set to that root and returns the trimmed standard output.
 * TpCommandTests use it to check the help text, refusal messages and trial notices.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PrilaVia.Data;
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using Xunit;

namespace TellaLin.Tests
{
    /// <summary>A database of its own with the demo data, and TpCommand run on it as a user runs it.</summary>
    public class TpCommandDatabase
    {
        public TpCommandDatabase()
        {
            // The "N" format gives each instance a separate folder name of hex digits only.
            Root = Path.Combine(Path.GetTempPath(), "tellalin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Root, "TellaLin"));
            ConnectionString = "Data Source=" + Path.Combine(Root, "demo.db");
            // The ini is written before the schema update. ModuleHost later appends its own
            // sections to this same file.
            File.WriteAllText(Path.Combine(Root, "TellaLin", "TellaLin.ini"), "[GalreTro]\nConnectionString=" + ConnectionString + "\n");
            new CoreDatabaseSetup(new TechLogService()).Update(ConnectionString);
            Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "demo.sql")));
        }

        public string Root { get; }

        public string ConnectionString { get; }

        /// <summary>
        /// A statement ends only at a semicolon followed by a line end. A one-line script such as
        /// "DELETE FROM A; DELETE FROM B" therefore reaches mapper.Execute as a single command.
        /// Lines starting with "--" and empty statements are dropped, and every statement receives
        /// the same values.
        /// </summary>
        public void Execute(string script, params object[] values)
        {
            using (var mapper = OBM.CreateMapper(new TellaLinConnection(ConnectionString)))
                foreach (var sql in Regex.Split(script, @";\s*\n").Select(s => string.Join("\n", s.Split('\n').Where(l => !l.StartsWith("--")))).Where(s => s.Trim().Length > 0))
                    mapper.Execute(sql, values);
        }

        /// <summary>A program of the test's folder run by mono on this database's settings, its output read by the caller.</summary>
        public ProcessStartInfo Program(string program, string arguments = "")
        {
            // The program path and the arguments are joined directly, so Run begins its arguments
            // with a space. MONO_IOMAP is set to "all" for the child process.
            var start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["TELLALIN_SETTINGS_ROOT"] = Root;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            return start;
        }

        public string Run(params string[] args)
        {
            // Each argument is quoted. For example, Run("principal:anna", "state") passes `
            // "principal:anna" "state"`.
            var start = Program("TpCommand.exe", " " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
            // Standard error is redirected as well, so only standard output reaches the caller.
            start.RedirectStandardError = true;
            using (var process = Process.Start(start))
            {
                // Reading the output to the end before WaitForExit keeps a full output pipe from
                // blocking the child.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Trim();
            }
        }
    }

    public class TpCommandTests
    {
        private readonly TpCommandDatabase database = new TpCommandDatabase();

        [Fact]
        public void HelpListsEveryCommandAndArgument()
        {
            var help = database.Run("?");
            foreach (var parameter in new[] { "principal:", "pwd:", "identity:", "project:", "task:", "desc:", "start", "end", "break", "commit", "cancel", "state", "csvimport", "file:", "importmode:", "encoding:" })
                Assert.Contains(parameter, help);
            // Running with no arguments prints the same help as "?".
            Assert.Equal(help, database.Run());
        }

        [Fact]
        public void SignedInUserWithoutRecordingIsTold()
        {
            Assert.Equal("No time is being recorded for anna.", database.Run("principal:anna", "pwd:secret", "state"));
        }

        [Theory]
        [InlineData("Wrong password for anna.", "principal:anna", "pwd:wrong", "state")]
        [InlineData("User 'nobody' not found.", "principal:nobody", "pwd:secret", "state")]
        [InlineData("Project Nope not found.", "principal:anna", "pwd:secret", "project:Nope", "state")]
        [InlineData("Task Nope not found.", "principal:anna", "pwd:secret", "project:Website", "task:Nope", "state")]
        [InlineData("The user has no sufficient rights for this action.", "principal:ben", "pwd:secret", "identity:anna", "state")]
        public void RefusalsEndInTheProgramsMessage(string message, params string[] args)
        {
            Assert.Equal(message, database.Run(args));
        }

        [Fact]
        public void ExpiredTrialRefusesTheLogon()
        {
            database.Execute("UPDATE TP_SETTINGS SET SETTINGVALUE = @p01 WHERE SETTINGKEY = 'TrialEnd'", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));

            var output = database.Run("principal:anna", "pwd:secret", "state");

            // Collapsing "\n\n" to "\n" makes the check independent of a blank line between the
            // two messages.
            Assert.Equal("The licence has expired.\nThe user has no sufficient rights for this action.", output.Replace("\n\n", "\n"));
        }

        [Fact]
        public void TrialNearItsEndIsShownOnce()
        {
            database.Execute("UPDATE TP_SETTINGS SET SETTINGVALUE = @p01 WHERE SETTINGKEY = 'TrialEnd'", DateTime.Today.AddDays(3).ToString("yyyy-MM-dd"));

            // The trial notice, three days from TrialEnd, comes before the state message in the
            // same output.
            Assert.Equal("This is a trial of TellaLin Pro: 3 days are left.\nNo time is being recorded for anna.", database.Run("principal:anna", "pwd:secret", "state"));
        }
    }
}
