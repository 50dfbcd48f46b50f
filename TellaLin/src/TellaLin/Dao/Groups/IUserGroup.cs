/*
 * Entity contract for a user group: its name, a GroupType, a leader's user Guid and its member
 * list.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;
using TellaLin.Enums.Groups;

namespace TellaLin.Dao.Groups
{
    public interface IUserGroup : IEntity
    {
        string GroupName { get; set; }
        GroupType GroupType { get; set; }
        Guid GroupLeaderId { get; set; }
        List<IUserGroupMember> GroupMembers { get; set; }

    }
}
