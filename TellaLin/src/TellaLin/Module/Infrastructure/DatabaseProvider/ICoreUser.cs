/*
 * Basic user identity: an entity with a user id, name, code and logon name. UserStub maps UserId
 * onto Id.
 */
using System;
using TellaLin.Dao.Core;

namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    public interface ICoreUser : IEntity
    {
        Guid UserId { get; set; }
        string UserName { get; set; }
        string UserCode { get; set; }
        string LogonName { get; set; }
    }
}
