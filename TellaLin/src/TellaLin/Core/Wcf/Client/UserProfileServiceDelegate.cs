using System;
using TellaLin.Core.Wcf.Client.UserProfileService;

namespace TellaLin.Core.Wcf.Client
{
    /// <summary>Calls the UserProfile service of the application server with a client that is closed afterwards.</summary>
    public delegate void UserProfileServiceDelegate(Action<IUserProfileService> call);
}
