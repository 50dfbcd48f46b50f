using System;
using TellaLin.Core.Wcf.Client.AuthenticationService;

namespace TellaLin.Core.Wcf.Client
{
    /// <summary>Calls the Authentication service of the application server with a client that is closed afterwards.</summary>
    public delegate void AuthenticationServiceDelegate(Action<IAuthenticationService> call);
}
