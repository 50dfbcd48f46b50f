/*
 * Carries search criteria for paged archive queries, adding an optional date range, a free-text
 * value and a faulty-entry flag to the paging context; each criterion may be left null.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Ralnevo.Entities
{
    [DataContract]
    public class ArchiveTableSetSearchDto : PagingContextDto
    {
        [DataMember]
        public DateTime? SearchFromDate { get; set; }

        [DataMember]
        public DateTime? SearchToDate { get; set; }

        [DataMember]
        public string SearchValue { get; set; }

        [DataMember]
        public bool? ShowFaultyEntries { get; set; }
    }
}
