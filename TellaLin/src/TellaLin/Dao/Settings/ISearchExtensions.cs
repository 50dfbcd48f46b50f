/*
 * Search criteria for extension records: a key flag, a group key, six nullable ids, a parameter
 * and a nullable sequence number, so any id or the number can be left unset.
 */
using System;

namespace TellaLin.Dao.Settings
{
    public interface ISearchExtensions
    {
        bool IsLookupUniqueKeys { get; set; }
        string GroupKey { get; set; }
        Guid? UserId { get; set; }
        Guid? ProjectId { get; set; }
        Guid? TaskId { get; set; }
        Guid? CustomerId { get; set; }
        Guid? TimeEntryId { get; set; }
        Guid? OtherId { get; set; }
        string Parameter { get; set; }
        int? SequenceNr { get; set; }
    }
}
