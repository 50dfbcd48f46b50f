/*
 * A WCF contract with three synchronous operations, each taking a TpAuthentication and reporting
 * errors through an out TpFault next to its list result; StaticServiceCallHelper.EvaluateFault
 * turns that fault into an error text.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Core.Wcf.Client.AuthenticationService
{
    /// <summary>The users of a mandant, as far as the caller may see them.</summary>
    [ServiceContract]
    public interface IAuthenticationService
    {
        [OperationContract]
        List<UserProfileDto> GetLicensedUserProfiles(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys);

        [OperationContract]
        List<UserProfileDto> SearchAuthorizedUsers(out TpFault fault, TpAuthentication authentication, UserSearchDto search);

        [OperationContract]
        List<UserLogonDto> SearchUserLogons(out TpFault fault, TpAuthentication authentication, UserSearchDto search);
    }
}
