/*
 * The request of SearchLeadingUsers: the Ids of the users whose leaders are wanted.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.UserGroupService.Dto
{
    /// <summary>The leaders of these users.</summary>
    [DataContract]
    public class LeadingUserSearchDto
    {
        /// <summary>
        /// The list is stored as given, not copied.
        /// </summary>
        public LeadingUserSearchDto(List<Guid> coveredUserIds)
        {
            CoveredUserIds = coveredUserIds;
        }

        [DataMember]
        public List<Guid> CoveredUserIds { get; set; }
    }
}
