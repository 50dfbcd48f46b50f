using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    /// <summary>Who calls a service: the mandant, the signing-in user with the password hash, and the user acted for.</summary>
    [DataContract]
    public class TpAuthentication
    {
        public TpAuthentication()
        {
        }

        /// <summary>The user (or technical account) that signs in and acts for itself until Identity is set.</summary>
        public TpAuthentication(string uiCulture, string customerToken, string tpUser, string passwordHash, string origin)
        {
            UiCulture = uiCulture;
            CustomerToken = customerToken;
            TpUser = Identity = tpUser;
            PasswordHash = passwordHash;
            Origin = origin;
        }

        [DataMember]
        public string UiCulture { get; set; }

        [DataMember]
        public string CustomerToken { get; set; }

        [DataMember]
        public string TpUser { get; set; }

        [DataMember]
        public string PasswordHash { get; set; }

        [DataMember]
        public string Origin { get; set; }

        [DataMember]
        public string Identity { get; set; }
    }
}
