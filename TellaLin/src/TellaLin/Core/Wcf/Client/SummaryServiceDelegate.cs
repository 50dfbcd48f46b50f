using System;
using TellaLin.Core.Wcf.Client.SummaryService;

namespace TellaLin.Core.Wcf.Client
{
    /// <summary>Calls the Summary service of the application server with a client that is closed afterwards.</summary>
    public delegate void SummaryServiceDelegate(Action<ISummaryService> call);
}
