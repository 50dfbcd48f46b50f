/*
 * A user's profile for service callers: logon name, name, code and email, on top of EntityDto.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    [DataContract]
    public class UserProfileDto : EntityDto
    {
        [DataMember]
        public string LogonName { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string UserCode { get; set; }

        /// <summary>
        /// Email has no counterpart among the User entity's columns.
        /// </summary>
        [DataMember]
        public string Email { get; set; }
    }
}
