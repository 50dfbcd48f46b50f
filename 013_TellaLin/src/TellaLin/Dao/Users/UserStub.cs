using System;
using TellaLin.Dao.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
    [Serializable]
    public class UserStub : EntityStub, ICoreUser
    {
        public Guid UserId
        {
            get => Id;
            set => Id = value;
        }
        public string UserName { get; set; }
        public string UserCode { get; set; }
        public string LogonName { get; set; }
    }
}
