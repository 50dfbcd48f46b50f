/*
 * Persists time-entry table sets into the archive table and reads them back. Incoming sets become
 * ArchiveTableSet rows through ObjectHelper.Clone and are written with FlatSave inside a
 * Transaction that is committed at the end. Reads open a short-lived LinqProvider and call ToList
 * on the results before it is disposed. An archived row counts as unprocessed while its Processed
 * column is null, which is what LoadUnprocessedArchiveLogs selects, until
 * MarkArchivedTableSetAsProcessed stamps it with a time, a result and an optional error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.Users;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public class PzeTableSetArchiveStorage : RalnevoDataAccessBase, IPzeTableSetArchiveStorage
    {
        public PzeTableSetArchiveStorage(ITechLogService logService) : base(logService)
        {
        }

        /// <summary>
        /// Saves a single set in its own transaction and returns the saved ArchiveTableSet rather
        /// than the passed-in object; a null set throws before anything is logged.
        /// </summary>
        public IArchiveTableSet ArchivePzeTableSet(ITellaLinConnection connection, IPzeTableSet tableSet)
        {
            if (tableSet == null)
            {
                throw new ArgumentNullException("tableSet");
            }

            TechLogService.LogMethodInvocation(GetType(), "ArchivePzeTableSet", tableSet);

            var archiveRecord = ObjectHelper.Clone<ArchiveTableSet, IPzeTableSet>(tableSet);

            using (var tx = new Transaction(this, connection))
            {
                tx.Mapper.FlatSave(archiveRecord);

                tx.Commit();
            }

            return archiveRecord;
        }

        public void UpdateUserData(ITellaLinConnection connection, IPzeTableSet tableSet)
        {
            using (var ctx = new LinqProvider(connection))
            {
                // A missing user falls back to "unknown" names instead of failing.
                var user = ctx.Users.FirstOrDefault(u => u.Id == tableSet.UserId) ?? new User { UserName = "unknown", LogonName = "unknown" };

                // Only the in-memory set is updated; nothing is written to the database here.
                tableSet.SaveAsName = UserStub.GetSaveAsName(user.UserName, user.LogonName);
                tableSet.LogonName = user.LogonName;
            }
        }

        public void MarkArchivedTableSetAsProcessed(ITellaLinConnection connection, IArchiveTableSet archivedSet, LoggingResult result, string error)
        {
            if (archivedSet == null)
            {
                throw new ArgumentNullException("archivedSet");
            }

            TechLogService.LogMethodInvocation(GetType(), "MarkArchivedTableSetAsProcessed", archivedSet);

            var archivedRecord = ObjectHelper.Clone<ArchiveTableSet, IArchiveTableSet>(archivedSet);

            archivedRecord.Processed = TimeHelper.Now();

            // Error is replaced only for a non-empty message, cut to one line of at most 255
            // characters; otherwise Error is left as Clone produced it.
            if (!String.IsNullOrEmpty(error))
            {
                archivedRecord.Error = TypeHelper.LimitOneLine(error, 255);
            }

            archivedRecord.Result = result;

            using (var tx = new Transaction(this, connection))
            {
                tx.Mapper.FlatSave(archivedRecord);

                tx.Commit();
            }
        }

        public IEnumerable<IArchiveTableSet> SearchArchivePzeTableSets(ITellaLinConnection connection, IArchiveTableSetSearch search)
        {
            search = search ?? new ArchiveTableSetSearchStub();

            // Results counted as successful. ShowFaultyEntries set to true keeps rows whose Result
            // is outside this set, false keeps rows inside it, and null applies no filter.
            var validResults = new[] { LoggingResult.Ok, LoggingResult.TransponderCorrect, LoggingResult.PinEnteredCorrectly, LoggingResult.MasterPinEnteredCorectly, LoggingResult.MasterTransponderCorrect };

            TechLogService.LogMethodInvocation(GetType(), "SearchArchivePzeTableSets", search);

            using (var ctx = new LinqProvider(connection))
            {
                var query = ctx.ArchiveTableSets;

                if (search.UserId != Guid.Empty)
                {
                    query = query.Where(t => t.UserId == search.UserId);
                }

                if (search.SearchFromDate != null)
                {
                    query = query.Where(t => t.LoggedTime >= search.SearchFromDate);
                }

                // the end of day must be searched until 23:59:59, which means that the next beginning of the day is the upper bound of the query
                if (search.SearchToDate != null)
                {
                    // Example: a to-date of day D gives an exclusive bound one day later, so
                    // entries logged at any time on D pass and entries from the following midnight
                    // on are excluded.
                    query = query.Where(t => t.LoggedTime < search.SearchToDate.Value.AddDays(1));
                }

                if (!String.IsNullOrEmpty(search.TransponderId))
                {
                    query = query.Where(t => t.TransponderId == search.TransponderId);
                }

                if (!String.IsNullOrEmpty(search.SerialNr))
                {
                    query = query.Where(t => t.SerialNr == search.SerialNr);
                }

                if (search.Usage != TimeEntryUsage.Undefined)
                {
                    query = query.Where(t => t.Usage == search.Usage);


                }

                if (search.ShowFaultyEntries != null)
                {
                    if ((bool)search.ShowFaultyEntries)
                    {
                        query = query.Where(t => !validResults.Contains(t.Result));
                    }
                    else
                    {
                        query = query.Where(t => validResults.Contains(t.Result));
                    }
                }

                if (!String.IsNullOrEmpty(search.SearchValue))
                {
                    // Name, error, project and task texts are compared lower-cased, while the
                    // transponder id must match the search value in exact case.
                    query = query.Where(
                        t => t.SaveAsName.ToLower().Contains(search.SearchValue.ToLower())
                        || t.Error.ToLower().Contains(search.SearchValue.ToLower())
                        || t.ProjectName.ToLower().Contains(search.SearchValue.ToLower())
                        || t.TaskName.ToLower().Contains(search.SearchValue.ToLower())
                        || t.TransponderId.Contains(search.SearchValue));
                }

                // Newest first; the paging below relies on this fixed order.
                query = query.OrderByDescending(t => t.LoggedTime);

                if (search.FirstRow > 0)
                {
                    query = query.Skip(search.FirstRow);
                }

                if (search.LastRow < Int32.MaxValue)
                {
                    // LastRow is an exclusive end index: FirstRow 20 and LastRow 30 skip 20 rows
                    // and take 10, and LastRow at Int32.MaxValue means no limit.
                    query = query.Take(search.LastRow - search.FirstRow);
                }

                // The query runs here because the provider and its mapper are disposed when the
                // using block ends.
                return query.ToList();
            }
        }

        public IEnumerable<IPzeTableSet> LoadUnprocessedArchiveLogs(ITellaLinConnection connection)
        {
            TechLogService.LogMethodInvocation(GetType(), "LoadUnprocessedArchiveLogs");

            using (var ctx = new LinqProvider(connection))
            {
                // Rows whose Processed time is still null, meaning MarkArchivedTableSetAsProcessed
                // has not yet stamped them.
                return ctx.ArchiveTableSets.Where(ts => ts.Processed == null).ToList();
            }

        }



        public void ArchiveLogs(ITellaLinConnection connection, List<IPzeTableSet> records)
        {
            // An empty list returns without opening a connection.
            if (!records.Any())
            {
                return;
            }

            var archTabs = new List<ArchiveTableSet>();

            using (var ctx = new LinqProvider(connection))
            {

                // All transponders are loaded into memory and keyed by TransponderId; ToDictionary
                // throws if two transponders share an id.
                var transpondersById = ctx.Transponders
                    .ToList()
                    .Where(t => t.UserId != null)
                    .ToDictionary(t => t.TransponderId, t => t);

                // With no transponders every record would be skipped below, so the method returns
                // early.
                if (!transpondersById.Any())
                {
                    return;
                }

                var userIds = transpondersById.Values
                    .Select(t => t.UserId)
                    .Distinct()
                    .ToList();

                if (!userIds.Any())
                {
                    return;
                }

                // Only users referenced by a transponder are fetched, in one query.
                var usersById = ctx.Users
                    .Where(u => userIds.Contains(u.Id))
                    .ToList()
                    .ToDictionary(u => u.UserId, u => u);

                foreach (var tr in records)
                {
                    var archiveRecord = ObjectHelper.Clone<ArchiveTableSet, IPzeTableSet>(tr);

                    Transponder transponder;
                    // Records whose transponder id is unknown are left out of the archive rather
                    // than saved without a user.
                    if (!transpondersById.TryGetValue(archiveRecord.TransponderId, out transponder))
                    {
                        continue;
                    }

                    User user = null;
                    usersById.TryGetValue(transponder.UserId, out user);

                    // A transponder whose user is not found still archives the record, under
                    // "unknown" names.
                    user = user ?? new User { UserName = "unknown", LogonName = "unknown" };
                    archiveRecord.UserId = transponder.UserId;
                    archiveRecord.SaveAsName = UserStub.GetSaveAsName(user.UserName, user.LogonName);
                    archTabs.Add(archiveRecord);
                }

            }

            // All collected records are saved in one transaction, opened after the read context
            // has been disposed.
            using (var tx = new Transaction(this, connection))
            {
                foreach (var at in archTabs)
                {
                    tx.Mapper.FlatSave(at);
                }


                tx.Commit();
            }
        }
    }
}
