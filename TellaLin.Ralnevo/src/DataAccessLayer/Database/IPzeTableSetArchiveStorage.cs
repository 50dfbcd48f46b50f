/*
 * Archives time-recording records and tracks their processing. ArchivePzeTableSet turns a record
 * into an IArchiveTableSet. MarkArchivedTableSetAsProcessed stores a LoggingResult and an error
 * text on that set.
 */
#region Using Directives

using System.Collections.Generic;
using TellaLin.Dao;
using TellaLin.Ralnevo.Enums;

#endregion

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public interface IPzeTableSetArchiveStorage
    {
        IArchiveTableSet ArchivePzeTableSet(ITellaLinConnection connection, IPzeTableSet tableSet);

        void MarkArchivedTableSetAsProcessed(ITellaLinConnection connection, IArchiveTableSet archivedSet,
                                             LoggingResult result, string error);


        /// <summary>
        /// Filtered by an IArchiveTableSetSearch, which carries paging, a date window and a
        /// free-text value.
        /// </summary>
        IEnumerable<IArchiveTableSet> SearchArchivePzeTableSets(ITellaLinConnection connection, IArchiveTableSetSearch search);

        IEnumerable<IPzeTableSet> LoadUnprocessedArchiveLogs(ITellaLinConnection connection);

        /// <summary>
        /// Takes a whole batch of records in one call, with the same signature as
        /// ITimeTrackingService.ArchiveLogs.
        /// </summary>
        void ArchiveLogs(ITellaLinConnection connection, List<IPzeTableSet> records);

        void UpdateUserData(ITellaLinConnection connection, IPzeTableSet tableSet);
    }
}
