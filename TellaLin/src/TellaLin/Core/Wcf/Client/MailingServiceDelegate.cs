using System;
using TellaLin.Core.Wcf.Client.MailingService;

namespace TellaLin.Core.Wcf.Client
{
    /// <summary>Calls the Mailing service of the application server with a client that is closed afterwards.</summary>
    public delegate void MailingServiceDelegate(Action<IMailingService> call);
}
