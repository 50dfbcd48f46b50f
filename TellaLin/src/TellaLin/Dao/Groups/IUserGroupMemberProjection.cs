/*
 * Flat membership view that is not an IEntity; besides the member fields, it carries GroupName and
 * its own Id.
 */
using System;
using TellaLin.Enums.Groups;

namespace TellaLin.Dao.Groups
{
    public interface IUserGroupMemberProjection
    {
        Guid Id { get; set; }
        string GroupName { get; set; }
        Guid UserGroupId { get; set; }
        GroupType GroupType { get; set; }
        Guid UserId { get; set; }
        GroupMemberType MemberType { get; set; }

    }
}
