using System;
using PrilaVia.Data;
using TellaLin.Enums.Groups;

namespace TellaLin.Common.DataAccess
{
    /// <summary>A member or an assistant of a user group; the group's leader is the group's own.</summary>
    [Table("TP_USERGROUPMEMBERS")]
    public class UserGroupMember : Entity
    {
        [PropertyName("USERGROUPID"), Required]
        [ForeignKey(typeof(UserGroup), "Id")]
        public Guid UserGroupId { get; set; }

        [PropertyName("USERID"), Required]
        [ForeignKey(typeof(User), "Id")]
        public Guid UserId { get; set; }

        [PropertyName("MEMBERTYPE"), Required]
        public GroupMemberType MemberType { get; set; }

        public override IValueObject CreateNewObject() => new UserGroupMember();
    }
}
