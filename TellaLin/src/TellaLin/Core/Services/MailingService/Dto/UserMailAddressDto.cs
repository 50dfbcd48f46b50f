/*
 * A mail recipient given by user Id instead of an address, sent in SendMail's userAddresses list
 * with a MailAddressType.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Mails;

namespace TellaLin.Core.Services.MailingService.Dto
{
    [DataContract]
    public class UserMailAddressDto
    {
        [DataMember]
        public MailAddressType MailAddressType { get; set; }

        [DataMember]
        public Guid UserId { get; set; }
    }
}
