using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    /// <summary>The error of a service call, or null where it succeeded.</summary>
    [DataContract]
    public class TpFault
    {
        public TpFault()
        {
        }

        public TpFault(string message)
        {
            Message = message;
        }

        public TpFault(Exception exception)
            : this(exception?.Message)
        {
        }

        [DataMember]
        public string Message { get; set; }
    }
}
