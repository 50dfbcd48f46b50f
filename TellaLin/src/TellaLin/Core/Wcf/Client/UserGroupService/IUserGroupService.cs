/*
 * A contract with one operation that returns the leaders of the given covered users as
 * LeadingUserDto entries, with errors in the out TpFault.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;

namespace TellaLin.Core.Wcf.Client.UserGroupService
{
    /// <summary>The user groups and their leaders.</summary>
    [ServiceContract]
    public interface IUserGroupService
    {
        [OperationContract]
        List<LeadingUserDto> SearchLeadingUsers(out TpFault fault, TpAuthentication authentication, LeadingUserSearchDto search);
    }
}
