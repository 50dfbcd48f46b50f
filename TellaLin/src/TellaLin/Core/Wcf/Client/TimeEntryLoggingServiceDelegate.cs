using System;
using TellaLin.Core.Wcf.Client.TimeEntryLoggingService;

namespace TellaLin.Core.Wcf.Client
{
    /// <summary>Calls the TimeEntryLogging service of the application server with a client that is closed afterwards.</summary>
    public delegate void TimeEntryLoggingServiceDelegate(Action<ITimeEntryLoggingService> call);
}
