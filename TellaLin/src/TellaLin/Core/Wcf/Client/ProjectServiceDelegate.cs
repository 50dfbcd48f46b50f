using System;
using TellaLin.Core.Wcf.Client.ProjectService;

namespace TellaLin.Core.Wcf.Client
{
    /// <summary>Calls the Project service of the application server with a client that is closed afterwards.</summary>
    public delegate void ProjectServiceDelegate(Action<IProjectService> call);
}
