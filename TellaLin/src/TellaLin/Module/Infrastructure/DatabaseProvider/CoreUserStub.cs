/*
 * Adds nothing to UserStub; it is a separate serializable type that has the same members.
 */
using System;
using TellaLin.Dao.Users;

namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    [Serializable]
    public class CoreUserStub : UserStub
    {
    }
}
