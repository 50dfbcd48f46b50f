using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.Users;

namespace TellaLin.Dao.Users
{
    [Serializable]
    public class UserSearchStub : PagingContextStub
    {
        public string LogonName { get; set; }
        /// <summary>Only the members of the groups that this user leads or assists.</summary>
        public Guid GroupLeaderOrAssistantId { get; set; }
        /// <summary>Only accounts of this type; None finds every type.</summary>
        public UserAccountType UserAccountType { get; set; } = UserAccountType.None;
    }
}
