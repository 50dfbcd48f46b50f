/*
 * The user id and logon name sent to a service caller.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    [DataContract]
    public class UserLogonDto
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string LogonName { get; set; }
    }
}
