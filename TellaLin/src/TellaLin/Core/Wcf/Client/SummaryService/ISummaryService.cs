/*
 * A contract whose only operation, LoadTimeAccounts, exists only in the async pattern: Begin sends
 * the users and a date, and End yields the TimeAccountDto list and the fault.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;

namespace TellaLin.Core.Wcf.Client.SummaryService
{
    /// <summary>The balances of the users.</summary>
    [ServiceContract]
    public interface ISummaryService
    {
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginLoadTimeAccounts(TpAuthentication authentication, UserSearchDto users, DateTime date, AsyncCallback callback, object state);

        List<TimeAccountDto> EndLoadTimeAccounts(out TpFault fault, IAsyncResult result);
    }
}
