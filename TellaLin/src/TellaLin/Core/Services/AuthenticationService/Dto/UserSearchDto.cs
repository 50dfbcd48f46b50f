/*
 * The filter and the user ids of a user search sent to the service.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    [DataContract]
    public class UserSearchDto
    {
        [DataMember]
        public UserFiltering UserFiltering { get; set; }

        /// <summary>
        /// A plain array, so callers can leave it null or empty.
        /// </summary>
        [DataMember]
        public Guid[] UserIds { get; set; }
    }
}
