/*
 * Uses the Ralnevo service of the shared ModuleHost as admin and checks round trips of
 * transponders, info texts and settings. The constructor empties the Ralnevo tables. xUnit builds
 * a new instance for each test, so every test starts with those tables empty. Failure comes back
 * through the fault out parameter, or, for SaveRalnevoSettings, as the return value, so null means
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Ralnevo.Entities;
using TellaLin.Ralnevo.Enums;
using Xunit;

namespace TellaLin.Tests
{
    [Collection("ModuleHost")]
    public class RalnevoAdministrationTests
    {
        private static readonly Guid Anna = new Guid("6a1d8e2c-0b6e-4a57-9a55-1f0e7c3b5a01");
        private static readonly Guid Ben = new Guid("6a1d8e2c-0b6e-4a57-9a55-1f0e7c3b5a02");
        private static readonly Guid Website = new Guid("9d4ab15f-3e91-4d8a-8d88-4c3a0f6e8d01");
        private readonly ModuleHost host = ModuleHost.Instance;
        private readonly TpAuthentication admin = ModuleHost.As("admin", "admin");
        private readonly TellaLin.Ralnevo.IRalneVoService client;

        public RalnevoAdministrationTests()
        {
            host.Database.Execute("DELETE FROM DF_TRANSPONDER; DELETE FROM DF_TRANSPONDER_DEVICE; DELETE FROM DF_INFOS; DELETE FROM DF_INFOS_USERS; DELETE FROM DF_INFOS_DEVICE; DELETE FROM DF_GLOBAL_SETTINGS; DELETE FROM DF_SETTINGS");
            client = host.Client();
        }

        /// <summary>
        /// Builds the transponder through the service and sets its user and raw id; nothing is
        /// stored until a Save call.
        /// </summary>
        private TransponderDto Transponder(Guid user, string logon, string id)
        {
            var transponder = client.CreateTransponder(admin, out var fault);
            Assert.Null(fault);
            transponder.User = new UserProfileDto { Id = user, LogonName = logon };
            transponder.TransponderId = id;
            return transponder;
        }

        [Fact]
        public void TranspondersAreStoredPaddedImportedAndDeleted()
        {
            client.SaveTransponder(admin, out var fault, Transponder(Anna, "anna", "12"));
            Assert.Null(fault);
            client.SaveTransponderList(admin, out fault, new List<TransponderDto> { Transponder(Ben, "ben", "123456") });
            Assert.Null(fault);

            var anna = client.LoadTransponderForUser(admin, out fault, Anna);
            // A short id is padded with leading zeros to four characters, so 12 becomes 0012.
            Assert.Equal("0012", anna.TransponderId);
            // A long id keeps its last four characters, so 123456 becomes 3456.
            Assert.Equal("3456", client.LoadTransponder(admin, out fault, client.LoadTransponderForUser(admin, out fault, Ben).Id).TransponderId);
            Assert.All(client.LoadTransponderOverview(admin, out fault), t => Assert.False(t.IsLicensed));

            client.SaveTransponder(admin, out fault, Transponder(Ben, "ben", "0012"));
            // 0012 already belongs to Anna, so saving it for Ben must give a fault.
            Assert.NotNull(fault);

            client.ImportTransponder(admin, out fault, new List<TransponderDto>
            {
                new TransponderDto { TransponderId = "", User = new UserProfileDto { LogonName = "Anna" } },
                new TransponderDto { TransponderId = "77", User = new UserProfileDto { LogonName = "admin" } }
            });
            Assert.Null(fault);
            // After the import, Anna's 0012 is gone, the row with an empty id under the logon name
            // Anna having taken it. Admin's 77 is padded to 0077 and Ben's 3456 stays, in this
            // order.
            Assert.Equal(new[] { "0077", "3456" }, client.LoadTransponderOverview(admin, out fault).Select(t => t.TransponderId));

            // Deletes by the ids that the overview returns, so no transponder is left.
            client.DeleteTransponder(admin, out fault, client.LoadTransponderOverview(admin, out fault).Select(t => t.Id).ToList());
            Assert.Empty(client.LoadTransponderOverview(admin, out fault));
        }

        [Fact]
        public void InfotextsAreStoredWithTheirUsersAndFiltered()
        {
            var forAnna = client.CreateInfotext(admin, out var fault, Anna, null);
            Assert.Null(fault);
            forAnna.Text = "Hello Anna";
            client.SaveInfotext(admin, out fault, forAnna);
            Assert.Null(fault);
            var old = client.CreateInfotext(admin, out fault, null, null);
            old.Text = "Last year";
            old.ValidUntil = DateTime.Today.AddYears(-1);
            var forAll = client.CreateInfotext(admin, out fault, null, null);
            forAll.Text = "Hello all";
            client.SaveInfotextList(admin, out fault, new List<InfotextDto> { old, forAll });
            Assert.Null(fault);

            // CreateInfotext got only Anna's id, yet the loaded text lists exactly one user, with
            // logon name anna.
            Assert.Equal("anna", client.LoadInfotext(admin, out fault, forAnna.Id).Users.Single().LogonName);
            // Without the flag the overview holds all three texts. With it, the text whose
            // ValidUntil lies a year back is left out, which leaves two. They are sorted here
            // because their order is not asserted.
            Assert.Equal(3, client.LoadInfotextOverview(admin, out fault, null, null, false).Count);
            Assert.Equal(new[] { "Hello all", "Hello Anna" }, client.LoadInfotextOverview(admin, out fault, null, null, true).Select(i => i.Text).OrderBy(t => t));
            // Filtered by user, Anna's text appears for Anna but not for Ben.
            Assert.Contains("Hello Anna", client.LoadInfotextOverview(admin, out fault, Anna, null, false).Select(i => i.Text));
            Assert.DoesNotContain("Hello Anna", client.LoadInfotextOverview(admin, out fault, Ben, null, false).Select(i => i.Text));

            // Deleting two of the three texts leaves only the text for all.
            client.DeleteInfotexts(admin, out fault, new[] { forAnna.Id, old.Id });
            Assert.Equal("Hello all", client.LoadInfotextOverview(admin, out fault, null, null, false).Single().Text);
        }

        [Fact]
        public void SettingsAreStoredAndLoaded()
        {
            var settings = client.LoadRalnevoSettings(admin, out var fault);
            // DF_SETTINGS was emptied by the constructor, yet both booking restrictions load as
            // true.
            Assert.True(settings.UserCanOnlyBookInBetweenJoiningAndLeaving && settings.UserCanNotBookOnPlannedAbsence);
            settings.DefaultProjectId = Website;
            settings.TransponderLengthOfId = 6;
            settings.KarenzzeitBeiAnmeldung = 5;
            settings.KarenzzeitBeiAbmeldung = 3;
            settings.InfoMailSending = InfoMailSending.SendToSpecificMail;
            settings.SpecificMailAddressForInfoMail = "office@example.org";
            settings.SickTemperatureProjectId = Website;
            // SaveRalnevoSettings returns the fault itself, which is null on success.
            Assert.Null(client.SaveRalnevoSettings(admin, settings));

            var loaded = client.LoadRalnevoSettings(admin, out fault);
            // Every changed value must survive the round trip, the mail mode and its address
            // included.
            Assert.Equal(Website, loaded.DefaultProjectId);
            Assert.Equal(6, loaded.TransponderLengthOfId);
            Assert.Equal(5, loaded.KarenzzeitBeiAnmeldung);
            Assert.Equal(3, loaded.KarenzzeitBeiAbmeldung);
            Assert.Equal(InfoMailSending.SendToSpecificMail, loaded.InfoMailSending);
            Assert.Equal("office@example.org", loaded.SpecificMailAddressForInfoMail);
            Assert.Equal(Website, loaded.SickTemperatureProjectId);

            // Sending to managers with no specific address is accepted too.
            settings.InfoMailSending = InfoMailSending.SendToManagers;
            settings.SpecificMailAddressForInfoMail = null;
            Assert.Null(client.SaveRalnevoSettings(admin, settings));
            // The same settings saved with anna's login instead of admin's must give a fault.
            Assert.NotNull(client.SaveRalnevoSettings(ModuleHost.As("anna", "secret"), settings));
        }
    }
}
