/*
 * A ClientBase proxy that passes both halves of the async call to the channel unchanged, so each
 * BeginLoadTimeAccounts is paired with an EndLoadTimeAccounts on the same IAsyncResult.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;

namespace TellaLin.Core.Wcf.Client.SummaryService
{
    /// <summary>The WCF client of the application server's summary service.</summary>
    public class SummaryServiceClient : ClientBase<ISummaryService>, ISummaryService
    {
        public IAsyncResult BeginLoadTimeAccounts(TpAuthentication authentication, UserSearchDto users, DateTime date, AsyncCallback callback, object state)
            => Channel.BeginLoadTimeAccounts(authentication, users, date, callback, state);

        /// <summary>
        /// The fault is filled by the channel's End call.
        /// </summary>
        public List<TimeAccountDto> EndLoadTimeAccounts(out TpFault fault, IAsyncResult result)
            => Channel.EndLoadTimeAccounts(out fault, result);
    }
}
