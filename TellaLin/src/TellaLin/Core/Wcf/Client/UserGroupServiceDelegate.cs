using System;
using TellaLin.Core.Wcf.Client.UserGroupService;

namespace TellaLin.Core.Wcf.Client
{
    /// <summary>Calls the UserGroup service of the application server with a client that is closed afterwards.</summary>
    public delegate void UserGroupServiceDelegate(Action<IUserGroupService> call);
}
