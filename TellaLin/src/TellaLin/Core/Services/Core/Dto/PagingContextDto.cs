/*
 * Adds paging to an Id-bearing DTO: UsePaging is a switch, and Page and PageSize carry the page
 * number and size.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.Core.Dto
{
    [DataContract]
    public class PagingContextDto : EntityDto
    {
        [DataMember]
        public bool UsePaging { get; set; }

        [DataMember]
        public int Page { get; set; }

        [DataMember]
        public int PageSize { get; set; }
    }
}
