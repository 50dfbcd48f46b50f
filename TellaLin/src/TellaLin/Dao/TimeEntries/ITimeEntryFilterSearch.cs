/*
 * Search criteria that add a user id, a confidentiality level and a DeepLoad switch to
 * ISearchCriteria.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.Core;

namespace TellaLin.Dao.TimeEntries
{
    public interface ITimeEntryFilterSearch : ISearchCriteria
    {
        Guid UserId { get; set; }
        Confidentiality Confidentiality { get; set; }
        bool DeepLoad { get; set; }
    }
}
