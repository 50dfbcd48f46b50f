/*
 * Extension entity located by a group key, optional entity ids, a parameter and a sequence number,
 * with its value held in one of six nullable typed slots.
 */
using System;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Settings
{
    public interface ITpExtension : IEntity
    {
        string GroupKey { get; set; }
        Guid? UserId { get; set; }
        Guid? ProjectId { get; set; }
        Guid? TaskId { get; set; }
        Guid? CustomerId { get; set; }
        Guid? TimeEntryId { get; set; }
        Guid? OtherId { get; set; }
        string Parameter { get; set; }
        /// <summary>
        /// Not nullable here, unlike the SequenceNr of the search contracts.
        /// </summary>
        int SequenceNr { get; set; }
        string StringValue { get; set; }
        int? IntValue { get; set; }
        DateTime? DateTimeValue { get; set; }
        double? DoubleValue { get; set; }
        TimeSpan? TimeSpanValue { get; set; }
        bool? BooleanValue { get; set; }
    }
}
