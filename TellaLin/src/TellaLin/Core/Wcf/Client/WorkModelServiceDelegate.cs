using System;
using TellaLin.Core.Wcf.Client.WorkModelService;

namespace TellaLin.Core.Wcf.Client
{
    /// <summary>Calls the WorkModel service of the application server with a client that is closed afterwards.</summary>
    public delegate void WorkModelServiceDelegate(Action<IWorkModelService> call);
}
