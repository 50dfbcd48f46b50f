using System;
using TellaLin.Core.Wcf.Client.CustomerService;

namespace TellaLin.Core.Wcf.Client
{
    /// <summary>Calls the Customer service of the application server with a client that is closed afterwards.</summary>
    public delegate void CustomerServiceDelegate(Action<ICustomerService> call);
}
