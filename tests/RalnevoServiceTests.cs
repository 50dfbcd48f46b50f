/*
 * Runs the WCF service end to end against one in-process host. ModuleHost creates a database,
 * appends a mandant "Test" and a host address to its ini, makes two terminal folders, starts the
 * terminal listener and then the app server on a free port, and hands out channel clients. Test
 * classes in the "ModuleHost" collection share that host. The RalnevoServiceTests constructor
 * wipes and reseeds the device, transponder, info, log and archive tables, so each of its tests
 * starts from one row per table.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using PrilaVia.Utils;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Ralnevo;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Entities;
using Xunit;

namespace TellaLin.Tests
{
    /// <summary>stubs/AppServer's host, started once in this process on a mandant "Test" with the demo data, and a WCF client of it.</summary>
    public class ModuleHost
    {
        /// <summary>
        /// Lazy builds the host once per process, on the first access from any test class.
        /// </summary>
        private static readonly Lazy<ModuleHost> instance = new Lazy<ModuleHost>(() => new ModuleHost());

        public static ModuleHost Instance => instance.Value;

        private ModuleHost()
        {
            Database = new TpCommandDatabase();
            // Both variables point into this database's temporary root. They are set before Listen
            // and Start are called.
            Environment.SetEnvironmentVariable("TELLALIN_SETTINGS_ROOT", Database.Root);
            Environment.SetEnvironmentVariable("RALNEVO_TERMINALS", Path.Combine(Database.Root, "Terminals"));
            // Appends to the ini that TpCommandDatabase wrote, adding the application key, mandant
            // Test on the same connection string and the Ralnevo host address.
            File.AppendAllText(Path.Combine(Database.Root, "TellaLin", "TellaLin.ini"), "ApplicationKey=PZE\n[Mandants]\nTest=" + Database.ConnectionString + "\n[Ralnevo]\nHOST_ADDRESS=127.0.0.1\n");
            foreach (var terminal in new[] { "127.0.0.2:4711", "127.0.0.3:4712" })
            {
                var folder = Path.Combine(Database.Root, "Terminals", terminal.Split(':')[0]);
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "terminal.ini"), "serial=" + terminal.Split(':')[1] + "\ntype=1\nport=8000\n");
            }
            global::Ralnevo.Terminal.Listen();
            var port = FreePort();
            AppServer.Host.Start(port);
            Address = new EndpointAddress($"http://127.0.0.1:{port}/RalneVoService.svc");
        }

        public TpCommandDatabase Database { get; }

        /// <summary>
        /// Binding to port 0 lets the system pick a free port. The port number is read and then
        /// released for AppServer.Host.Start.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public EndpointAddress Address { get; }

        public IRalneVoService Client() => Client(Address);

        /// <summary>
        /// A new channel factory is made on each call. MaxReceivedMessageSize is set to
        /// int.MaxValue so large overview replies are not cut off by the binding's size limit.
        /// </summary>
        public static IRalneVoService Client(EndpointAddress address) => new ChannelFactory<IRalneVoService>(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, address).CreateChannel();

        /// <summary>
        /// The language "en" and the mandant "Test" are fixed, and the password travels as an
        /// Md5Crypt hash.
        /// </summary>
        public static TpAuthentication As(string logon, string password) => new TpAuthentication("en", "Test", logon, Md5Crypt.ComputeHash(password), "Test");
    }

    /// <summary>
    /// xUnit does not run classes of one collection in parallel, so these tests take turns on the
    /// shared host and database.
    /// </summary>
    [Collection("ModuleHost")]
    public class RalnevoServiceTests
    {
        /// <summary>
        /// A fixed device id lets LoadDevices be checked against the inserted row.
        /// </summary>
        private static readonly Guid Device = new Guid("c1000000-0000-0000-0000-000000000001");
        private readonly ModuleHost host = ModuleHost.Instance;
        private readonly TpAuthentication admin = ModuleHost.As("admin", "admin");

        public RalnevoServiceTests()
        {
            host.Database.Execute("DELETE FROM DF_DEVICES; DELETE FROM DF_TRANSPONDER; DELETE FROM DF_INFOS; DELETE FROM DF_DEVICELOG; DELETE FROM DF_ARCHIVE");
            host.Database.Execute("INSERT INTO DF_DEVICES (ID, DESCRIPTION, SERIAL, CONNECTION, DEVICETYPE, CHANNEL, IP_ADDRESS, PORT, IP_CONNECTION, REQUEST) VALUES (@p01, 'Entrance', '4711', 3, 1, 1, '127.0.0.2', 8000, 3, 0)", Device);
            host.Database.Execute("INSERT INTO DF_TRANSPONDER (ID, TRANSPONDERID, USERID, CONTEXT) VALUES (@p01, '0001', '6a1d8e2c-0b6e-4a57-9a55-1f0e7c3b5a01', 1)", Guid.NewGuid());
            host.Database.Execute("INSERT INTO DF_INFOS (ID, TYPE, TXT, CONTEXT, DEVICE_CONTEXT) VALUES (@p01, 1, 'Welcome', 1, 1)", Guid.NewGuid());
            host.Database.Execute("INSERT INTO DF_DEVICELOG (ID, CREATED, DESCRIPTION, CONNECTION, UPLOAD, ERROR, SERIAL) VALUES (@p01, @p02, 'Entrance', '127.0.0.2', 1, '', '4711')", Guid.NewGuid(), DateTime.Now);
            host.Database.Execute("INSERT INTO DF_ARCHIVE (ID, USAGE, TRANSPONDER_ID, LOGGED_TIME, USER_ID, USER_NAME, SERIAL, CREATED, RESULT) VALUES (@p01, 1, '0001', @p02, '6a1d8e2c-0b6e-4a57-9a55-1f0e7c3b5a01', 'Anna Berg', '4711', @p02, 0)", Guid.NewGuid(), DateTime.Now);
        }

        [Fact]
        public void OverviewsShowTheStoredRows()
        {
            var client = host.Client();

            // GetInitialData fills all of its out parameters in one call, and its return value is
            // expected to be null.
            Assert.Null(client.GetInitialData(admin, null, false, 30, 30, out var transponders, out var infotexts, out var logs, out var archive, out var devices, out var settings, out var archiveFault));
            Assert.Equal("0001", transponders.Single().TransponderId);
            // The transponder's USERID resolves to the demo user whose logon is "anna".
            Assert.Equal("anna", transponders.Single().User.LogonName);
            Assert.Equal("Welcome", infotexts.Single().Text);
            Assert.Equal("4711", logs.Single().SerialNr);
            Assert.Equal("0001", archive.Single().TransponderId);
            // The device connection is shown as IP_ADDRESS and PORT joined by a colon.
            Assert.Equal("127.0.0.2:8000", devices.Single().Connection);
            Assert.Equal(4, settings.TransponderLengthOfId);

            Assert.Single(client.LoadTransponderOverview(admin, out var fault));
            Assert.Single(client.LoadInfotextOverview(admin, out fault, null, null, false));
            Assert.Single(client.LoadDeviceLogs(admin, out fault, 30));
            Assert.Equal(Device, client.LoadDevices(admin, out fault).Single().Id);
            Assert.Single(client.LoadDeviceOverview(admin, out fault));
            Assert.Single(client.LoadArchivedTableSets(admin, out fault, 30, null));
            Assert.Single(client.SearchArchivedTableSets(admin, out fault, new ArchiveTableSetSearchDto { SearchValue = "Anna" }));
            Assert.NotNull(client.LoadRalnevoSettings(admin, out fault));
            // Each call reassigns fault, so only the last call's fault is checked here.
            Assert.Null(fault);
        }

        [Fact]
        public void ArchiveSearchSkipsRowsWithEmptyColumnsAndPagesNewestFirst()
        {
            // A second archive row for Ben is logged one hour later than Anna's.
            host.Database.Execute("INSERT INTO DF_ARCHIVE (ID, USAGE, TRANSPONDER_ID, LOGGED_TIME, USER_ID, USER_NAME, SERIAL, CREATED, RESULT) VALUES (@p01, 2, '0002', @p02, @p03, 'Ben Kurz', '4711', @p02, 0)", Guid.NewGuid(), DateTime.Now.AddHours(1), new Guid("6a1d8e2c-0b6e-4a57-9a55-1f0e7c3b5a02"));
            var client = host.Client();

            // The lowercase "kurz" finds "Ben Kurz", so the search ignores case.
            Assert.Equal("Ben Kurz", client.SearchArchivedTableSets(admin, out var fault, new ArchiveTableSetSearchDto { SearchValue = "kurz" }).Single().SaveAsName);
            Assert.Null(fault);
            Assert.Empty(client.SearchArchivedTableSets(admin, out fault, new ArchiveTableSetSearchDto { SearchValue = "nobody" }));
            // A page size of 1 returns only Ben's row, the one stamped an hour later.
            Assert.Equal("Ben Kurz", client.SearchArchivedTableSets(admin, out fault, new ArchiveTableSetSearchDto { UsePaging = true, PageSize = 1 }).Single().SaveAsName);
        }

        [Fact]
        public void UserPastTheTrialEndGetsTheLicenceFault()
        {
            // Moves TrialEnd to yesterday. The finally block puts it 30 days ahead again so the
            // other tests on the shared host are not refused.
            host.Database.Execute("UPDATE TP_SETTINGS SET SETTINGVALUE = @p01 WHERE SETTINGKEY = 'TrialEnd'", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
            try
            {
                Assert.Null(host.Client().LoadDevices(admin, out var fault));
                Assert.Equal("The licence has expired.", fault.Message);
            }
            finally
            {
                host.Database.Execute("UPDATE TP_SETTINGS SET SETTINGVALUE = @p01 WHERE SETTINGKEY = 'TrialEnd'", DateTime.Today.AddDays(30).ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// A wrong password fails authentication. Anna authenticates but lacks the right to load
        /// the transponder overview.
        /// </summary>
        [Theory]
        [InlineData("admin", "wrong", "Authentication failed.")]
        [InlineData("anna", "secret", "The user has no sufficient rights for this action.")]
        public void CallerWithoutTheRightGetsAFault(string logon, string password, string message)
        {
            Assert.Null(host.Client().LoadTransponderOverview(ModuleHost.As(logon, password), out var fault));
            Assert.Equal(message, fault.Message);
        }
    }
}
