/*
 * Entity form of an extension value, keyed like SearchExtensionsStub by group key, parameter,
 * optional related ids and a sequence number that is not nullable here. The value itself sits in
 * one of the typed nullable fields: string, int, date, double, time span or boolean.
 */
using System;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Settings
{
    public class TpExtensionStub: EntityStub, ITpExtension
    {
        public string GroupKey { get; set; }
        public Guid? UserId { get; set; }
        public Guid? ProjectId { get; set; }
        public Guid? TaskId { get; set; }
        public Guid? CustomerId { get; set; }
        public Guid? TimeEntryId { get; set; }
        public Guid? OtherId { get; set; }
        public string Parameter { get; set; }
        public int SequenceNr { get; set; }
        public string StringValue { get; set; }
        public int? IntValue { get; set; }
        public DateTime? DateTimeValue { get; set; }
        public double? DoubleValue { get; set; }
        public TimeSpan? TimeSpanValue { get; set; }
        public bool? BooleanValue { get; set; }
    }
}
