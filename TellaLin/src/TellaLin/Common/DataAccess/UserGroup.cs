/*
 * A user group row: name, group type and an optional leader user.
 */
using System;
using PrilaVia.Data;
using TellaLin.Enums.Groups;

namespace TellaLin.Common.DataAccess
{
    [Table("TP_USERGROUPS")]
    public class UserGroup : Entity
    {
        /// <summary>
        /// Unlike customer and project names, group names have no Unique rule, so two groups may
        /// share one.
        /// </summary>
        [PropertyName("GROUPNAME"), PropertyLength(255), Required]
        public string GroupName { get; set; }

        [PropertyName("GROUPTYPE"), Required]
        public GroupType GroupType { get; set; }

        /// <summary>
        /// Not Required, so a group without a leader keeps Guid.Empty.
        /// </summary>
        [PropertyName("GROUPLEADERID")]
        [ForeignKey(typeof(User), "Id")]
        public Guid GroupLeaderId { get; set; }

        public override IValueObject CreateNewObject() => new UserGroup();
    }
}
