/*
 * Drives the terminal side through the shared host. Devices are added by hand and found
 * automatically, master lists are uploaded into the terminal folder's list files, and a records
 * file is polled and turned into time entries, archive rows and a mail. Terminal locates a file
 * inside a terminal's folder, and All reads every row of an entity through the object mapper.
 */
using System;
using System.IO;
using System.Linq;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Entities;
using TellaLin.Ralnevo.Enums;
using Xunit;

namespace TellaLin.Tests
{
    [Collection("ModuleHost")]
    public class RalnevoTerminalTests
    {
        private const string Anna = "6a1d8e2c-0b6e-4a57-9a55-1f0e7c3b5a01";
        private const string Ben = "6a1d8e2c-0b6e-4a57-9a55-1f0e7c3b5a02";
        private readonly ModuleHost host = ModuleHost.Instance;
        private readonly TpAuthentication admin = ModuleHost.As("admin", "admin");

        private string Terminal(string address, string file) => Path.Combine(host.Database.Root, "Terminals", address, file);

        private T[] All<T>()
        {
            using (var mapper = OBM.CreateMapper(new TellaLinConnection(host.Database.ConnectionString)))
                return mapper.Query<T>().ToArray();
        }

        [Fact]
        public void TerminalsAreAddedUploadedAndPolled()
        {
            var client = host.Client();
            // Clears the tables this test counts, because the shared database keeps rows left by
            // the other tests.
            host.Database.Execute("DELETE FROM DF_DEVICES; DELETE FROM DF_TRANSPONDER; DELETE FROM DF_ARCHIVE; DELETE FROM TP_TIMEENTRIES; DELETE FROM TP_ACTIVETIMEENTRIES");
            host.Database.Execute("INSERT INTO DF_TRANSPONDER (ID, TRANSPONDERID, USERID, CONTEXT) VALUES (@p01, '0001', @p02, 1)", Guid.NewGuid(), new Guid(Anna));
            host.Database.Execute("INSERT INTO DF_TRANSPONDER (ID, TRANSPONDERID, USERID, CONTEXT) VALUES (@p01, '0002', @p02, 1)", Guid.NewGuid(), new Guid(Ben));

            var manual = client.AddDeviceManually(admin, out var fault, new DeviceDto { Id = Guid.NewGuid(), Description = "Entrance", Connection = "127.0.0.2:8000", IpConnectionType = IpConnectionType.LegacyPolling });
            Assert.Equal("4711", manual.SerialNr);
            Assert.Equal("4712", client.AddDeviceAutomatically(admin, out fault, false).SerialNr);
            // Sorting makes the comparison independent of the order in which devices are returned.
            Assert.Equal(new[] { "127.0.0.2:8000", "127.0.0.3:8000" }, client.LoadDevices(admin, out fault).Select(d => d.Connection).OrderBy(c => c));

            Assert.NotNull(client.UpdatePzeMaster(admin, out fault, "4711"));
            Assert.Null(fault);
            // The upload writes tab-separated lists, for example the transponder 0001 with Anna's
            // name.
            Assert.Contains("0001\tAnna Berg", File.ReadAllText(Terminal("127.0.0.2", "lists/PersonalstammPZE.txt")));
            Assert.Contains("WEB\tWebsite", File.ReadAllText(Terminal("127.0.0.2", "lists/Projekte.txt")));
            Assert.Contains("0001\tArbeitszeit: 0:00 Std", File.ReadAllText(Terminal("127.0.0.2", "lists/Salden.txt")));
            Assert.Contains(client.LoadDeviceLogs(admin, out fault, 1), l => l.SerialNr == "4711");

            // The four records are: Anna comes at 8:00, an unknown transponder 9999, Ben goes at
            // 12:00 with no come, and Anna goes at 16:30.
            File.WriteAllLines(Terminal("127.0.0.2", "records.txt"), new[]
            {
                "PZE\tAusweis_NR=0001\tDatumUhrzeit=2026-12-14_08:00:00\tKennung=K",
                "PZE\tAusweis_NR=9999\tDatumUhrzeit=2026-12-14_09:00:00\tKennung=K",
                "PZE\tAusweis_NR=0002\tDatumUhrzeit=2026-12-14_12:00:00\tKennung=G",
                "PZE\tAusweis_NR=0001\tDatumUhrzeit=2026-12-14_16:30:00\tKennung=G"
            });
            // After polling, the records file is empty and only Anna's come/go pair is stored as a
            // time entry. 9999 is not archived, and one mail file addressed to Anna names Ben.
            Assert.Null(client.PollAndIntegrateDeviceData(admin));

            Assert.Empty(File.ReadAllLines(Terminal("127.0.0.2", "records.txt")));
            var entry = All<TimeEntry>().Single();
            Assert.Equal(Anna, entry.UserId.ToString());
            Assert.Equal(new DateTime(2026, 12, 14, 8, 0, 0), entry.LogonTime);
            Assert.Equal(new DateTime(2026, 12, 14, 16, 30, 0), entry.LogoffTime);
            Assert.DoesNotContain(All<ArchiveTableSet>(), a => a.TransponderId == "9999");
            var mail = File.ReadAllText(Directory.GetFiles(Path.Combine(host.Database.Root, "TellaLin", "Mails")).Single());
            Assert.Contains("To: Anna Berg <anna>", mail);
            Assert.Contains("Ben Kurz", mail);
        }

        [Fact]
        public void TerminalThatDoesNotAnswerGivesTheDevicesFault()
        {
            host.Database.Execute("INSERT INTO DF_DEVICES (ID, DESCRIPTION, SERIAL, CONNECTION, DEVICETYPE, CHANNEL, IP_ADDRESS, PORT, IP_CONNECTION, REQUEST) VALUES (@p01, 'Gone', '4799', 3, 1, 99, '127.0.0.9', 8000, 4, 0)", Guid.NewGuid());

            Assert.Null(host.Client().UpdatePzeMaster(admin, out var fault, "4799"));
            Assert.Contains("The terminal does not answer.", fault.Message);
        }
    }
}
