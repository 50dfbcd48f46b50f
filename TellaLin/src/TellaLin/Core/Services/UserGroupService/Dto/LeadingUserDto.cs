/*
 * Describes who leads a covered user and through which group, as SearchLeadingUsers returns it;
 * the second constructor builds one from two users and the group data.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.UserGroupService.Dto
{
    [DataContract]
    public class LeadingUserDto : EntityDto
    {
        public LeadingUserDto()
        {
        }

        /// <summary>The leader (Id) of a covered user, through a group or none.</summary>
        public LeadingUserDto(ICoreUser coveredUser, string groupName, Guid? groupId, UserRights rights, ICoreUser leader)
        {
            // The inherited Id holds the leader's Id, not the covered user's, and nothing else of
            // the leader is kept; a null coveredUser or leader throws NullReferenceException.
            Id = leader.Id;
            CoveredUserId = coveredUser.Id;
            CoveredUserName = coveredUser.UserName;
            GroupName = groupName;
            // A null groupId stands for a leader found without a group; groupName is copied as
            // given.
            GroupId = groupId;
            Rights = rights;
        }

        [DataMember]
        public UserRights Rights { get; set; }

        [DataMember]
        public Guid CoveredUserId { get; set; }

        [DataMember]
        public string CoveredUserName { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public Guid? GroupId { get; set; }
    }
}
