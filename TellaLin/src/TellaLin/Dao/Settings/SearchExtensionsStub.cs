/*
 * Settable ISearchExtensions criteria: a group key, a parameter, an optional sequence number,
 * optional ids for a user, project, task, customer, time entry or other object, and a unique-key
 * lookup flag.
 */
using System;

namespace TellaLin.Dao.Settings
{
    public class SearchExtensionsStub : ISearchExtensions
    {
        public bool IsLookupUniqueKeys { get; set; }
        public string GroupKey { get; set; }
        public Guid? UserId { get; set; }
        public Guid? ProjectId { get; set; }
        public Guid? TaskId { get; set; }
        public Guid? CustomerId { get; set; }
        public Guid? TimeEntryId { get; set; }
        public Guid? OtherId { get; set; }
        public string Parameter { get; set; }
        public int? SequenceNr { get; set; }
    }
}
