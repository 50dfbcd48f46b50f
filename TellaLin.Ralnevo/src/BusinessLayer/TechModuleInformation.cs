/*
 * Describes the Ralnevo module to the host through the ITechModuleInformation export: its key, its
 * technical user check, its database provider, its ordered database update steps, and the
 * functions each user group may use. IsTechnicalUserValid rebuilds the daily SHA-1 password the
 * same way AuthentificationHelper does and compares it in a loop whose length depends only on the
 * expected value. Update steps are returned only when the application key read from the client
 * settings file maps to the TellaLinPro product line. All services are resolved from IoC.Kernel on
 * each call, so the bindings must already be registered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;
using TellaLin.Ralnevo.BusinessLayer;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.DataAccessLayer.Updates;
using TellaLin.Ralnevo.Enums;
using TellaLin.Enums.Core;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.UpdateService;

namespace TellaLin.Ralnevo.BusinessLayer
{
    [Export(typeof(ITechModuleInformation))]
    public class TechModuleInformation : ITechModuleInformation
    {
        #region Parameters

        /// <summary>
        /// The only user name accepted by IsTechnicalUserValid; AuthentificationHelper also sends
        /// it as the user name in outgoing authentications.
        /// </summary>
        internal const string SERVICE_USER = "ralnevo_serviceuser";

        /// <summary>
        /// Gets access to all settings from the ClientSettings
        /// </summary>
        private IRegistry ClientSection { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// The settings registry is created once per instance here and read on each
        /// GetUpdateServices call.
        /// </summary>
        public TechModuleInformation()
        {
            ClientSection = new GalreTroSection();
        }
        
        #endregion

        #region Methods

        public string ModuleKey
        {
            get { return "Ralnevo"; }
        }

        /// <summary>
        /// Checks the technical user and its password, which is derived from the module password key and the current date
        /// </summary>
        public bool IsTechnicalUserValid(string technicalUser, string password)
        {
            if (technicalUser != SERVICE_USER)
                return false;

            var accountHelper = IoC.Kernel.Get<ITechnicalAccounts>();
            var todayString = TimeHelper.Today.ToString(CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern, CultureInfo.InvariantCulture);
            // The expected value changes at each date change, so a password produced on the
            // previous day no longer matches.
            return FixedTimeEquals(password, AuthentificationHelper.GetSha1Hash(todayString + accountHelper.GetModulePasswordKey("Ralnevo") + todayString));
        }

        /// <summary>
        /// Checks every character of expected even after a mismatch, and starts diff from the
        /// length XOR. For example, "ab" against "abc" gives 2^3 = 1, which is nonzero, and missing
        /// characters are compared as char 0.
        /// </summary>
        private static bool FixedTimeEquals(string actual, string expected)
        {
            if (actual == null || expected == null)
                return false;

            var diff = actual.Length ^ expected.Length;
            for (var i = 0; i < expected.Length; i++)
            {
                var c = i < actual.Length ? actual[i] : (char)0;
                diff |= c ^ expected[i];
            }

            return diff == 0;
        }

        public IEnumerable<IUpdateService> GetUpdateServices()
        {
            var appKey = ClientSection.GetValue<string>("ApplicationKey", string.Empty);
            // A missing or empty key, or one that maps to another product line, returns an empty
            // list, so no update step runs.
            if (string.IsNullOrEmpty(appKey) || ProductLineHelper.ToProductLine(appKey) != ProductLine.TellaLinPro)
            {
                return new List<IUpdateService>();
            }
            // The list order is the order the steps appear in: the initial setup first, then the
            // updates in ascending numeric order.
            return new List<IUpdateService>
            {
                    IoC.Kernel.Get<InitialDatabaseSetup>(),
                    IoC.Kernel.Get<RalnevoUpdate150>(),
                    IoC.Kernel.Get<RalnevoUpdate160>(),
                    IoC.Kernel.Get<RalnevoUpdate180>(),
                    IoC.Kernel.Get<RalnevoUpdate195>(),
                    IoC.Kernel.Get<RalnevoUpdate320>(),
                    IoC.Kernel.Get<RalnevoUpdate420>(),
                    IoC.Kernel.Get<RalnevoUpdate440>(),
                    IoC.Kernel.Get<RalnevoUpdate450>(),
                    IoC.Kernel.Get<RalnevoUpdate451>()
            };
        }

        public IDatabaseProvider GetDatabaseProvider()
        {
            return IoC.Kernel.Get<RalnevoDatabaseProvider>();
        }

        public IEnumerable<string> EvaluateAllowedFunctions(string userGroup)
        {
            UserRights rights;
            // Enum.TryParse is case-sensitive here and also accepts numeric strings. Unparseable
            // groups, and parsed groups other than Admin or PrivacyOfficer, get an empty list.
            if (!Enum.TryParse(userGroup, out rights))
            {
                return new string[] { };
            }
            switch (rights)
            {
                case UserRights.Admin:
                    return RalnevoPermissions.ImportantAdminRights;
                case UserRights.PrivacyOfficer:
                    return RalnevoPermissions.ImportantPrivacyOfficerRights;
                default:
                    return new string[] { };
            }
        }

        #endregion

        /// <summary>
        /// Registry with all settings which are stored in the ClientSettings
        /// </summary>
        public class GalreTroSection : RegistryBase
        {
            /// <summary>
            /// Reads the "GalreTro" section of TellaLin\TellaLin.ini under the user's
            /// ApplicationData folder; the ApplicationKey value used by GetUpdateServices comes
            /// from here.
            /// </summary>
            public GalreTroSection()
                : base(Environment.SpecialFolder.ApplicationData, @"TellaLin\TellaLin.ini", "GalreTro", false)
            { }
        }
    }
}
