/*
 * Settable ISearchSettings criteria holding a group key, a parameter, an optional sequence number,
 * and either one optional user id or a list of user ids.
 */
using System;
using System.Collections.Generic;

namespace TellaLin.Dao.Settings
{
    public class SearchSettingsStub : ISearchSettings
    {
        public bool IsLookupUniqueKeys { get; set; }
        public string GroupKey { get; set; }
        public Guid? UserId { get; set; }
        public List<Guid> UserIds { get; set; }
        public string Parameter { get; set; }
        public int? SequenceNr { get; set; }
    }
}
