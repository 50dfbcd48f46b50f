using System;
using TellaLin.Core.Wcf.Client.ReportingService;

namespace TellaLin.Core.Wcf.Client
{
    /// <summary>Calls the Reporting service of the application server with a client that is closed afterwards.</summary>
    public delegate void ReportingServiceDelegate(Action<IReportingService> call);
}
