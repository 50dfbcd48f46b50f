/*
 * A mail recipient given as a literal address with a MailAddressType, sent in SendMail's
 * plainAddresses list.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Mails;

namespace TellaLin.Core.Services.MailingService.Dto
{
    [DataContract]
    public class PlainMailAddressDto
    {
        [DataMember]
        public MailAddressType MailAddressType { get; set; }

        [DataMember]
        public string MailAddress { get; set; }
    }
}
