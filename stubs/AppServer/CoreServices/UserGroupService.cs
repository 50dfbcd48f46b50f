// Stands in for the application server's user group service: a user's leaders are the leaders of the
// groups the user is a member of.
using System.Collections.Generic;
using System.Linq;
using TellaLin.Business;
using TellaLin.Common.DataAccess;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client.ReportingService;
using TellaLin.Core.Wcf.Client.UserGroupService;
using TellaLin.Core.Wcf.Client.UserProfileService;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Users;

namespace AppServer.CoreServices
{
    public class UserGroupService : CoreService, IUserGroupService, IUserProfileService, IReportingService
    {
        public List<LeadingUserDto> SearchLeadingUsers(out TpFault fault, TpAuthentication authentication, LeadingUserSearchDto search)
            => Call(authentication, out fault, c =>
            {
                using (var mapper = Mapper(c))
                {
                    var groups = mapper.Query<UserGroup>().ToList();
                    return mapper.Query<UserGroupMember>().Where(m => m.MemberType == GroupMemberType.Member && search.CoveredUserIds.Contains(m.UserId)).ToList()
                        .SelectMany(m => groups.Where(g => g.Id == m.UserGroupId).Select(g => new { m, g }))
                        .Select(x => new { x.g, covered = Factory.UserService.LoadUser(c, x.m.UserId), leader = Factory.UserService.LoadUser(c, x.g.GroupLeaderId) })
                        .Where(x => x.covered != null && x.leader != null)
                        .Select(x => new LeadingUserDto(x.covered, x.g.GroupName, x.g.Id, UserRights.TeamLeader, x.leader)).ToList();
                }
            });
    }
}
