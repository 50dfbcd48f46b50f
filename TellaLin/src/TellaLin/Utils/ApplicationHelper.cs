/*
 * Keeps who is signed in as two ids and as the current thread's principal, whose roles are the
 * permission strings that GetPermissions picks for the user's rights. InitTellaLinPrincipal sets
 * all of these, SetTellaLinIdentity then moves only the identity, and DowngradePrincipal replaces
 * only the thread's roles.
 */
using System;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using PrilaVia.Utils.IoC;
using TellaLin.Dao;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.UserService;
using TellaLin.Locale.Core;

namespace TellaLin.Utils
{
    /// <summary>
    /// The signed-in user (the principal), the user it records for (the identity) and the thread's principal,
    /// whose roles are the permissions of the user's rights.
    /// </summary>
    public static class ApplicationHelper
    {
        public static Guid? Principal { get; private set; }

        public static Guid? Identity { get; private set; }

        public static void InitTellaLinPrincipal(ITellaLinConnection connection, IUser user)
        {
            // Signing in makes the user both principal and identity, which undoes any earlier
            // SetTellaLinIdentity.
            Principal = Identity = user.Id;
            connection.CurrentUserId = user.Id;
            SetPrincipal(user.LogonName, user.Rights);
        }

        /// <summary>Signs in the user with this logon name; an unknown one is refused.</summary>
        public static void InitTellaLinPrincipal(ITellaLinConnection connection, string logonName, ProductLine productLine)
        {
            var userService = IoC.Kernel.Get<IUserService>();
            // When LoadUser gives null, UserNotFoundException is thrown before any state is
            // changed.
            var user = userService.LoadUser(connection, userService.EvaluateUserId(connection, logonName))
                       ?? throw new UserNotFoundException(logonName);
            InitTellaLinPrincipal(connection, user);
        }

        /// <summary>
        /// Principal, the connection's current user and the thread's roles all stay with the
        /// signed-in user.
        /// </summary>
        public static void SetTellaLinIdentity(IUser user) => Identity = user.Id;

        /// <summary>Takes every right from the principal.</summary>
        public static void DowngradePrincipal() => DowngradePrincipal(UserRights.None);

        /// <summary>
        /// Keeps the current principal's name, or the empty string when there is none, and leaves
        /// both ids unchanged; for example, UserRights.View leaves only
        /// Permissions.ImportantViewRights as roles.
        /// </summary>
        public static void DowngradePrincipal(UserRights rights) => SetPrincipal(Thread.CurrentPrincipal?.Identity?.Name ?? string.Empty, rights);

        /// <summary>
        /// A value with no case, UserRights.None among them, gets a new empty array, so the
        /// principal then holds no role.
        /// </summary>
        public static string[] GetPermissions(UserRights rights)
        {
            switch (rights)
            {
                case UserRights.View: return Permissions.ImportantViewRights;
                case UserRights.Edit: return Permissions.ImportantEditRights;
                case UserRights.Full: return Permissions.ImportantFullRights;
                case UserRights.Admin: return Permissions.ImportantAdminRights;
                case UserRights.HumanResourceAndProjectManager: return Permissions.ImportantHumanResourceAndProjectManagerRights;
                case UserRights.PrivacyOfficer: return Permissions.ImportantPrivacyOfficeRights;
                case UserRights.HumanResource: return Permissions.ImportantHumanResourceRights;
                default: return new string[0];
            }
        }

        /// <summary>
        /// string.Format throws FormatException when the localized text has more placeholders than
        /// args supplies.
        /// </summary>
        public static void ShowInformation(IWin32Window parent, ReadLocalization reader, Enum key, params string[] args)
            => Console.WriteLine(string.Format(reader.GetRegisteredString(null, key), args));

        public static void ShowException(IWin32Window parent, string caption, Exception exception)
            => Console.WriteLine(exception.Message);

        public static string GetProductLabel(ProductLine productLine)
        {
            switch (productLine)
            {
                case ProductLine.TellaLinPro: return "TellaLin Pro";
                case ProductLine.TellaLinOne: return "TellaLin One";
                case ProductLine.TellaLinTen: return "TellaLin Ten";
                default: return "TellaLin";
            }
        }

        /// <summary>
        /// A GenericIdentity counts as authenticated only when its name is not empty, so
        /// downgrading when no principal was set gives an unauthenticated one.
        /// </summary>
        private static void SetPrincipal(string name, UserRights rights)
            => Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(name), GetPermissions(rights));
    }
}
