using Ninject;
using PrilaVia.Utils.IoC;
using System;
using System.Linq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao;
using TellaLin.Enums.Core;
using TellaLin.Business;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.LicensingService;
using TellaLin.Utils;

namespace TellaLin.Core.Services.AuthenticationService
{
    /// <summary>
    /// A caller is a module's technical account (checked by the modules the server loaded) or a user of the
    /// mandant with the MD5 hash of the password, refused while the mandant's licence (the client's, as TpCommand
    /// checks it) has run out or cannot be read; a user may use the permissions of the user's rights and the
    /// functions that the modules allow them. A caller acts for the identity it names: a user other than itself
    /// needs the right to switch identities.
    /// </summary>
    public class InternalAuthentication : IInternalAuthentication
    {
        public ITellaLinConnection Evaluate(TpAuthentication authentication, out TpFault fault, string permission)
        {
            fault = null;
            var mandant = IoC.Kernel.Get<IMandantenConfigHandler>().GetAllMandantenConfigs()
                .FirstOrDefault(m => string.Equals(m.CustomerToken, authentication?.CustomerToken, StringComparison.OrdinalIgnoreCase));
            if (mandant == null)
            {
                fault = new TpFault($"Mandant '{authentication?.CustomerToken}' not found.");
                return null;
            }
            var connection = new TellaLinConnection(mandant.ConnectionString);
            var modules = IoC.Kernel.GetAll<ITechModuleInformation>().ToList();
            var users = IoC.Kernel.Get<IUserService>();
            var technical = modules.Any(m => m.IsTechnicalUserValid(authentication.TpUser, authentication.PasswordHash));
            var user = technical ? null : users.LoadUser(connection, users.EvaluateUserId(connection, authentication.TpUser));
            if (!technical && (user == null || (!string.IsNullOrEmpty(user.Md5PassHash) && user.Md5PassHash != authentication.PasswordHash)))
            {
                fault = new TpFault("Authentication failed.");
                return null;
            }
            var licensing = technical ? LicensingState.Ok : LicensingServiceImpl.GetGalreTroLicensingService(Factory.ClientApplicationKeys).GetLicensingState(connection, user.Id, out _, out _);
            if (licensing == LicensingState.TestExpired || licensing == LicensingState.Expired || licensing == LicensingState.InitError)
            {
                fault = new TpFault(licensing == LicensingState.InitError ? (Exception)new NoSufficientRightsException() : new LicenseExpiredException());
                return null;
            }
            var permissions = technical ? null : ApplicationHelper.GetPermissions(user.Rights).Concat(modules.SelectMany(m => m.EvaluateAllowedFunctions(user.Rights.ToString()))).ToList();
            if (!technical && !permissions.Contains(permission))
            {
                fault = new TpFault(new NoSufficientRightsException());
                return null;
            }
            connection.CurrentUserId = user?.Id ?? Guid.Empty;
            if (string.IsNullOrEmpty(authentication.Identity) || authentication.Identity == authentication.TpUser)
                return connection;
            var identity = users.LoadUser(connection, users.EvaluateUserId(connection, authentication.Identity));
            if (identity == null)
                fault = new TpFault(new UserNotFoundException(authentication.Identity));
            else if (!technical && !permissions.Contains(Permissions.CAN_SWITCH_IDENTITY))
                fault = new TpFault(new NoSufficientRightsException());
            else
                connection.CurrentUserId = identity.Id;
            return fault == null ? connection : null;
        }
    }
}
