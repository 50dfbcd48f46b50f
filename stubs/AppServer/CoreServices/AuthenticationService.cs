// Stands in for the application server's authentication service: the users of the mandant and the users
// licensed for applications (by the licensing service).
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Business;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Dao;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.LicensingService;

namespace AppServer.CoreServices
{
    public class AuthenticationService : CoreService, IAuthenticationService
    {
        /// <summary>All users, the given ones, or the caller's identity alone, by the filter.</summary>
        private static IEnumerable<IUser> Users(ITellaLinConnection connection, UserSearchDto search)
        {
            var users = Factory.UserService.SearchUsers(connection, new UserSearchStub());
            switch (search?.UserFiltering ?? UserFiltering.AllUser)
            {
                case UserFiltering.CurrentUser:
                    return users.Where(u => u.Id == connection.CurrentUserId);
                case UserFiltering.SelfDefined:
                    return users.Where(u => search.UserIds != null && search.UserIds.Contains(u.Id));
                default:
                    return users;
            }
        }

        private static UserProfileDto ToDto(IUser user) => new UserProfileDto { Id = user.Id, LogonName = user.LogonName, UserName = user.UserName, UserCode = user.UserCode };

        public List<UserProfileDto> GetLicensedUserProfiles(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys)
            => Call(authentication, out fault, c =>
            {
                var licensed = new HashSet<Guid>(LicensingServiceImpl.GetGalreTroLicensingService(applicationKeys.ToArray()).GetLicensedUsers(c));
                return Users(c, null).Where(u => licensed.Contains(u.Id)).Select(ToDto).ToList();
            });

        public List<UserProfileDto> SearchAuthorizedUsers(out TpFault fault, TpAuthentication authentication, UserSearchDto search)
            => Call(authentication, out fault, c => Users(c, search).Select(ToDto).ToList());

        public List<UserLogonDto> SearchUserLogons(out TpFault fault, TpAuthentication authentication, UserSearchDto search)
            => Call(authentication, out fault, c => Users(c, search).Select(u => new UserLogonDto { Id = u.Id, LogonName = u.LogonName }).ToList());
    }
}
