using System;
using TellaLin.Core.Wcf.Client.TimeEntryService;

namespace TellaLin.Core.Wcf.Client
{
    /// <summary>Calls the TimeEntry service of the application server with a client that is closed afterwards.</summary>
    public delegate void TimeEntryServiceDelegate(Action<ITimeEntryService> call);
}
