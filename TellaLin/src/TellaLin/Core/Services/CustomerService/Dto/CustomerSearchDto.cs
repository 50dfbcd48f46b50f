/*
 * Criteria for SearchActiveCustomers: a customer code plus the paging fields inherited from
 * PagingContextDto.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.CustomerService.Dto
{
    [DataContract]
    public class CustomerSearchDto : PagingContextDto
    {
        [DataMember]
        public string CustomerCode { get; set; }
    }
}
