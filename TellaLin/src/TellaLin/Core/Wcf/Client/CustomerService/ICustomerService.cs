/*
 * A WCF contract for customers: a synchronous search, an async Begin/End search, and a load by
 * Ids, each reporting errors through a TpFault.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;

namespace TellaLin.Core.Wcf.Client.CustomerService
{
    /// <summary>The customers of a mandant.</summary>
    [ServiceContract]
    public interface ICustomerService
    {
        [OperationContract]
        List<CustomerDto> SearchActiveCustomers(out TpFault fault, TpAuthentication authentication, CustomerSearchDto search);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSearchActiveCustomers(TpAuthentication authentication, CustomerSearchDto search, AsyncCallback callback, object state);

        /// <summary>
        /// This is the End half of the async pair and carries no OperationContract, because
        /// AsyncPattern on the Begin method covers it; call it with the IAsyncResult that Begin
        /// returned.
        /// </summary>
        List<CustomerDto> EndSearchActiveCustomers(out TpFault fault, IAsyncResult result);

        [OperationContract]
        List<CustomerDto> LoadCustomers(out TpFault fault, TpAuthentication authentication, List<Guid> customerIds);
    }
}
