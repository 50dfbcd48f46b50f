/*
 * Paged group search contract that extends IUserGroup with filters by group ids, group types and
 * an assistant, plus EnrichWithMembers to request member lists.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;
using TellaLin.Enums.Groups;

namespace TellaLin.Dao.Groups
{
    public interface IUserGroupSearch : IUserGroup, IPagingContext
    {
        bool EnrichWithMembers { get; set; }
        Guid AssistantId { get; set; }
        List<Guid> GroupIds { get; set; }
        List<GroupType> GroupTypes { get; set; }
    }
}
