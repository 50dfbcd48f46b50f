/*
 * A customer with a name, a code and a reference number, returned by the customer service calls
 * and embedded in ProjectDto.Customer.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.CustomerService.Dto
{
    [DataContract]
    public class CustomerDto : EntityDto
    {
        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public string CustomerCode { get; set; }

        [DataMember]
        public string CustomerRefNr { get; set; }
    }
}
