/*
 * Entity contract linking one user to a group by UserGroupId, with a GroupType and a
 * GroupMemberType.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.Groups;

namespace TellaLin.Dao.Groups
{
    public interface IUserGroupMember : IEntity
    {
        Guid UserGroupId { get; set; }
        GroupType GroupType { get; set; }
        Guid UserId { get; set; }
        GroupMemberType MemberType { get; set; }

    }
}
