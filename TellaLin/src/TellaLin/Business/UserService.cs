/*
 * Looks up users through a mapper opened for each call and hides deleted users from searches. It
 * narrows results to the users a caller may see, using group leadership and assistant membership.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.UserService;

namespace TellaLin.Business
{
    public class UserService : ServiceBase, IUserService
    {
        /// <summary>
        /// An empty logonName applies no filter, so the first listed user is returned; no match
        /// gives Guid.Empty.
        /// </summary>
        public Guid EvaluateUserId(ITellaLinConnection connection, string logonName)
            => SearchUsers(connection, new UserSearchStub { LogonName = logonName }).FirstOrDefault()?.Id ?? Guid.Empty;

        /// <summary>
        /// Unlike the search, this also loads a user marked Deleted; an unknown id gives null.
        /// </summary>
        public IUser LoadUser(ITellaLinConnection connection, Guid userId)
        {
            using (var mapper = CreateMapper(connection))
                return mapper.FlatLoad(typeof(User), userId) as User;
        }

        public List<IUser> SearchUsers(ITellaLinConnection connection, UserSearchStub search)
        {
            using (var mapper = CreateMapper(connection))
            {
                IEnumerable<User> users = mapper.Query<User>().Where(u => u.Rights != UserRights.Deleted);
                if (!string.IsNullOrEmpty(search.LogonName))
                    users = users.Where(u => string.Equals(u.LogonName, search.LogonName, StringComparison.OrdinalIgnoreCase));
                // UserAccountType.None and an empty group leader id apply no filter.
                if (search.UserAccountType != UserAccountType.None)
                    users = users.Where(u => u.UserAccountType == search.UserAccountType);
                if (search.GroupLeaderOrAssistantId != Guid.Empty)
                {
                    var covered = CoveredUserIds(mapper, search.GroupLeaderOrAssistantId);
                    users = users.Where(u => covered.Contains(u.Id));
                }
                // Paging works as in ProjectService: FirstRow 0 and LastRow 50 return the first 50
                // users by UserName.
                return users.OrderBy(u => u.UserName).Skip(search.FirstRow).Take(search.LastRow - search.FirstRow).Cast<IUser>().ToList();
            }
        }

        public IEnumerable<IUser> SearchAuthorizedUsers(ITellaLinConnection connection, UserSearchStub search)
        {
            var users = SearchUsers(connection, search);
            // Administrators get the page unchanged; others keep only themselves and the members
            // of groups they lead or assist. The filter runs after paging, so a page can hold
            // fewer users than requested.
            if (Thread.CurrentPrincipal.IsInRole(Permissions.CAN_ADMINISTRATE))
                return users;
            using (var mapper = CreateMapper(connection))
            {
                var covered = CoveredUserIds(mapper, connection.CurrentUserId);
                return users.Where(u => u.Id == connection.CurrentUserId || covered.Contains(u.Id)).ToList();
            }
        }

        /// <summary>
        /// Ignores the connection and the user and returns TimeHelper's current time.
        /// </summary>
        public DateTime GetCurrentUserTime(ITellaLinConnection connection, Guid userId) => TimeHelper.Now();

        /// <summary>The members of the groups that the user leads or assists.</summary>
        private static HashSet<Guid> CoveredUserIds(PrilaVia.Data.ObjectMapper mapper, Guid leaderOrAssistantId)
        {
            var members = mapper.Query<UserGroupMember>().ToList();
            // A group counts when the user is its leader or an Assistant member. Only Member
            // entries of those groups are returned, so other assistants, and a leader not listed
            // as Member, are left out.
            var groups = new HashSet<Guid>(mapper.Query<UserGroup>().Where(g => g.GroupLeaderId == leaderOrAssistantId).Select(g => g.Id)
                .Concat(members.Where(m => m.UserId == leaderOrAssistantId && m.MemberType == GroupMemberType.Assistant).Select(m => m.UserGroupId)));
            return new HashSet<Guid>(members.Where(m => groups.Contains(m.UserGroupId) && m.MemberType == GroupMemberType.Member).Select(m => m.UserId));
        }
    }
}
