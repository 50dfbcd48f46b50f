/*
 * Search criteria like ISearchExtensions, but narrowed by one nullable user id or a list of user
 * ids instead of other entity ids.
 */
using System.Collections.Generic;
using System;

namespace TellaLin.Dao.Settings
{
    public interface ISearchSettings
    {
        bool IsLookupUniqueKeys { get; set; }
        string GroupKey { get; set; }
        Guid? UserId { get; set; }
        List<Guid> UserIds { get; set; }
        string Parameter { get; set; }
        int? SequenceNr { get; set; }
    }
}
