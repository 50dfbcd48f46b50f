using System;
using System.Collections.Generic;
using TellaLin.Dao;
using TellaLin.Dao.Users;

namespace TellaLin.Interfaces.UserService
{
    public interface IUserService
    {
        /// <summary>The id of the user with this logon name, or Guid.Empty.</summary>
        Guid EvaluateUserId(ITellaLinConnection connection, string logonName);

        /// <summary>The user, or null.</summary>
        IUser LoadUser(ITellaLinConnection connection, Guid userId);

        List<IUser> SearchUsers(ITellaLinConnection connection, UserSearchStub search);

        /// <summary>The users of the search that the connection's user may see.</summary>
        IEnumerable<IUser> SearchAuthorizedUsers(ITellaLinConnection connection, UserSearchStub search);

        /// <summary>The time of day as the user records it.</summary>
        DateTime GetCurrentUserTime(ITellaLinConnection connection, Guid userId);
    }
}
