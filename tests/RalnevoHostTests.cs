/*
 * Runs the application server and the simulated terminals as separate processes and checks both
 * directions between them: lists go down to a terminal, and bookings come up as records.
 * AppServerProcess is one class fixture for both tests. It prepares the database, one terminal
 * folder and the ini that points the server at the database. Both directions run in the other
 * processes, so the tests poll files and rows with Within.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao;
using TellaLin.Ralnevo;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using Xunit;

namespace TellaLin.Tests
{
    /// <summary>stubs/AppServer and the simulated terminals started as the README says, each as its own process, with the
    /// terminal 4721 on 127.0.0.4 added as Active before the start that initialises it.</summary>
    public class AppServerProcess : IDisposable
    {
        private readonly Process terminals;
        private Process server;

        public AppServerProcess()
        {
            Database = new TpCommandDatabase();
            // The folder's name is the terminal's address, which the stub reads back from the
            // folder name.
            Terminal = Path.Combine(Database.Root, "Terminals", "127.0.0.4");
            Directory.CreateDirectory(Terminal);
            File.WriteAllText(Path.Combine(Terminal, "terminal.ini"), "serial=4721\ntype=1\nport=8000\n");
            var port = ModuleHost.FreePort();
            // The server port and the Ralnevo listener port are both picked free for this run.
            File.AppendAllText(Path.Combine(Database.Root, "TellaLin", "TellaLin.ini"), "ApplicationKey=PZE\n[Mandants]\nTest=" + Database.ConnectionString +
                "\n[ApplicationServer]\nPort=" + port + "\n[Ralnevo]\nHOST_ADDRESS=127.0.0.1\nLISTENER_PORT=" + ModuleHost.FreePort() + "\nUPDATE_INTERVAL=1\n");
            Address = new EndpointAddress($"http://127.0.0.1:{port}/RalneVoService.svc");
            // The terminal folder must exist before Ralnevo.exe starts, because the stub opens its
            // listeners only for the terminals found at start.
            terminals = Start("Ralnevo.exe");
            Restart();
            // The device and Anna's transponder 0001 are inserted while the first server runs, so
            // the second Restart starts a fresh server that finds them.
            Database.Execute("INSERT INTO DF_DEVICES (ID, DESCRIPTION, SERIAL, CONNECTION, DEVICETYPE, CHANNEL, IP_ADDRESS, PORT, IP_CONNECTION, REQUEST) VALUES (@p01, 'Door', '4721', 3, 1, 1, '127.0.0.4', 8000, 2, 0)", Guid.NewGuid());
            Database.Execute("INSERT INTO DF_TRANSPONDER (ID, TRANSPONDERID, USERID, CONTEXT) VALUES (@p01, '0001', @p02, 1)", Guid.NewGuid(), new Guid(RalnevoHostTests.Anna));
            Restart();
        }

        public TpCommandDatabase Database { get; }

        public string Terminal { get; }

        public EndpointAddress Address { get; }

        private Process Start(string program)
        {
            var start = Database.Program(program);
            start.EnvironmentVariables["RALNEVO_TERMINALS"] = Path.Combine(Database.Root, "Terminals");
            var process = Process.Start(start);
            // Reading the first line of output waits until the program has started.
            Assert.NotNull(process.StandardOutput.ReadLine());
            return process;
        }

        private void Restart()
        {
            server?.Kill();
            // Waiting for the exit makes sure the old server is gone before the new one starts.
            server?.WaitForExit();
            server = Start("AppServer.exe");
        }

        public void Dispose()
        {
            server.Kill();
            terminals.Kill();
        }
    }

    public class RalnevoHostTests : IClassFixture<AppServerProcess>
    {
        internal const string Anna = "6a1d8e2c-0b6e-4a57-9a55-1f0e7c3b5a01";
        private readonly AppServerProcess host;

        public RalnevoHostTests(AppServerProcess host) => this.host = host;

        private static bool Within(int seconds, Func<bool> condition)
        {
            // Checks four times a second: for 15 seconds that is at most 60 checks with 250 ms
            // pauses, then one last check whose result is returned.
            for (var i = 0; i < seconds * 4 && !condition(); i++)
                Thread.Sleep(250);
            return condition();
        }

        [Fact]
        public void ActiveTerminalGetsItsListsThroughTheActiveListener()
        {
            var client = ModuleHost.Client(host.Address);
            var lists = Path.Combine(host.Terminal, "lists", "PersonalstammPZE.txt");

            // 4721 is the only device. Its list file must then hold the row of transponder 0001
            // with Anna's name, its fields tab-separated as the stub saves them.
            Assert.Equal("4721", client.UpdateAllPzeMaster(ModuleHost.As("admin", "admin"), out var fault).Single().SerialNr);
            Assert.Null(fault);
            Assert.True(Within(15, () => File.Exists(lists) && File.ReadAllText(lists).Contains("0001\tAnna Berg")));
        }

        [Fact]
        public void BookingsSentOverHttpBecomeATimeEntry()
        {
            var records = Path.Combine(host.Terminal, "records.txt");
            // Two PZE records for transponder 0001: K at 08:00 and G at 16:30 on the same day. The
            // stub sends each one over HTTP and removes it from the file after a successful
            // response.
            File.WriteAllLines(records, new[] { "PZE\tAusweis_NR=0001\tDatumUhrzeit=2026-12-14_08:00:00\tKennung=K", "PZE\tAusweis_NR=0001\tDatumUhrzeit=2026-12-14_16:30:00\tKennung=G" });

            using (var mapper = OBM.CreateMapper(new TellaLinConnection(host.Database.ConnectionString)))
            {
                // Waits until both records have left the file and an entry has its logoff after
                // its logon, so the G record was applied as well.
                Assert.True(Within(15, () => File.ReadAllText(records).Trim().Length == 0 && mapper.Query<TimeEntry>().Any(stored => stored.LogoffTime > stored.LogonTime)));
                var entry = mapper.Query<TimeEntry>().Single();
                Assert.Equal(Anna, entry.UserId.ToString());
                Assert.Equal(new DateTime(2026, 12, 14, 8, 0, 0), entry.LogonTime);
                Assert.Equal(new DateTime(2026, 12, 14, 16, 30, 0), entry.LogoffTime);
                // A request with a wrong checksum must get a 400. The stub's checksum is the sum
                // of the character codes of all field values, SN included, which 1 does not match
                // here.
                var refused = Assert.Throws<WebException>(() => WebRequest.Create("http://127.0.0.1:80" + AppServer.Host.BookingPath + "?Ausweis_NR=0001&DatumUhrzeit=2026-12-15_08:00:00&Kennung=K&SN=4721&checksum=1").GetResponse());
                Assert.Equal(HttpStatusCode.BadRequest, ((HttpWebResponse)refused.Response).StatusCode);
                // There are two archive rows, one for each record the terminal sent, and none for
                // the refused request.
                Assert.Equal(2, mapper.Query<ArchiveTableSet>().Count());
            }
        }
    }
}
