/*
 * A contract with one operation that mails one subject and body both to users given by Id and to
 * literal addresses, and returns the TpFault directly.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.MailingService.Dto;

namespace TellaLin.Core.Wcf.Client.MailingService
{
    /// <summary>Mails to users and to plain addresses.</summary>
    [ServiceContract]
    public interface IMailingService
    {
        [OperationContract]
        TpFault SendMail(TpAuthentication authentication, string subject, string body, List<UserMailAddressDto> userAddresses, List<PlainMailAddressDto> plainAddresses);
    }
}
