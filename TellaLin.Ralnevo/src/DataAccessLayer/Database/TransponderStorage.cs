/*
 * Reads, saves and deletes transponder records through the database layer, and each public call
 * except the user-id lookup logs its invocation first. A search builds one LINQ query from
 * whichever filter fields are set, narrows it by validity context and a row window, and loads it.
 * A second query then attaches each transponder's user record by user id. Saving runs in one
 * transaction: each DTO is loaded by id and then either cloned as a new row or copied onto the
 * stored one, which is saved, or deleted when its transponder id is blank.
 */
using PrilaVia.Data.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public class TransponderStorage : RalnevoDataAccessBase, ITransponderStorage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logService">The Logger</param>
        public TransponderStorage(ITechLogService logService) : base(logService)
        {
        }

        /// <summary>
        /// Search for transponder in database. If no filter is set, search will return everything.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="searchFields"></param>
        /// <returns></returns>
        public IEnumerable<ITransponder> SearchForTransponder(
            ITellaLinConnection connection,
            ITransponderSearch searchFields)
        {
            // A null filter becomes a stub, so the field checks below never dereference null.
            searchFields = searchFields ?? new TransponderSearchStub();

            TechLogService.LogMethodInvocation(GetType(), "SearchForTransponder", searchFields);

            using (var prov = new LinqProvider(connection))
            {
                IQueryable<Transponder> search = prov.Transponders;

                if (!string.IsNullOrEmpty(searchFields.TransponderId))
                {
                    // Prefix match, so filter "12" also finds "123" and "1299".
                    search = search.Where(t => t.TransponderId.StartsWith(searchFields.TransponderId));
                }

                if (searchFields.UserId != Guid.Empty)
                {
                    search = search.Where(t => t.UserId == searchFields.UserId);
                }

                if (!string.IsNullOrEmpty(searchFields.UserName))
                {
                    // Both sides are trimmed and upper-cased before the prefix test, so " ab"
                    // matches a user named "ABC"; the join keeps only transponders whose user id
                    // belongs to such a user.
                    var matchingUsers = prov.Users.Where(u => u.UserName.Trim().ToUpper().StartsWith(searchFields.UserName.Trim().ToUpper()));
                    search = search.Join(
                         matchingUsers,
                         s => s.UserId,
                         u => u.Id,
                        (s, u) => s);
                }

                switch (searchFields.Context)
                {
                    // Undefined context with masters given: transponders valid for all, plus those
                    // linked through a valid-device row to any listed master. With no masters
                    // given, the context adds no filter at all.
                    case ValidFor.Undefined:
                        if (searchFields.ValidPzeMasters != null && searchFields.ValidPzeMasters.Any())
                        {
                            var idsOfPzeMasters = searchFields.ValidPzeMasters.Select(pze => pze.Id).ToList();
                            search = search.Where(t => t.Context == ValidFor.ValidForAll)
                                .Concat(
                                search.Join(
                                    prov.TransponderValidDevices,
                                    tr => tr,
                                    pze => pze.Parent,
                                    (tr, pze) => new { tr, pze }
                                ).Where(x => idsOfPzeMasters.Contains(x.pze.Client.Id)).Select(x => x.tr));
                        }
                        break;
                    case ValidFor.ValidForAll:
                        search = search.Where(t => t.Context == ValidFor.ValidForAll);
                        break;
                    case ValidFor.ValidForSelected:
                        // Unlike the Undefined case, ValidPzeMasters must be non-null here; a
                        // transponder appears once per matching device row.
                        var argPzeMasterIds = searchFields.ValidPzeMasters.Select(pze => pze.Id).ToList();
                        search = search.Join(
                            prov.TransponderValidDevices,
                            tr => tr,
                            pze => pze.Parent,
                            (tr, pze) => new { tr, pze }
                        ).Where(x => argPzeMasterIds.Contains(x.pze.Client.Id)).Select(x => x.tr);
                        break;
                }

                // FirstRow and LastRow form a half-open window: FirstRow 20 and LastRow 30 skip 20
                // rows and take 10.
                if (searchFields.FirstRow > 0)
                {
                    search = search.Skip(searchFields.FirstRow);
                }
                // Int32.MaxValue for LastRow means no upper limit, so Take is skipped.
                if (searchFields.LastRow < Int32.MaxValue)
                {
                    search = search.Take(searchFields.LastRow - searchFields.FirstRow);
                }

                // The query runs here, while the provider is still open; user records come from a
                // separate lookup afterwards.
                var resultData = search.Level(2).ToList();
                EnhanceWithUserData(connection, resultData);
                return resultData;
            }
        }

        /// <summary>
        /// Save Transponder Data.
        /// Assumption: All "new" objects are saved newly, others are not.
        /// </summary>
        /// <param name="connection">The connection to use.</param>
        /// <param name="transponderList">The transponder data to save.</param>
        public void SaveTransponderData(
            ITellaLinConnection connection,
            IEnumerable<ITransponder> transponderList)
        {
            if (transponderList == null)
            {
                throw new ArgumentNullException("transponderList");
            }
            TechLogService.LogMethodInvocation(GetType(), "SaveTransponderData", transponderList);

            using (var trans = new Transaction(this, connection))
            {
                foreach (var dto in transponderList)
                {
                    // wenn im dto ein neue Transponder eingetragen ist, die ID aber schon existiert
                    // (zB. wenn ein neuer für einen anderen Zeitraum einen schon existierenden TP anlegt)
                    // dann muss hier der vorhergehende genommen und aktualisiert werden, nicht ein neuer angelegt
                    var tp = trans.Mapper.Load(typeof(Transponder), dto.Id, 2) as Transponder;
                    // neuer Transponder
                    if (tp == null)
                    {
                        // A DTO whose id is not yet stored becomes a new row, but only if it has a
                        // transponder id; otherwise it is skipped without error.
                        tp = dto.Clone<Transponder, ITransponder>();
                        tp.IsNew = true;
                        if (!string.IsNullOrEmpty(tp.TransponderId))
                            trans.Mapper.Save((PrilaVia.Data.IValueObject)tp);
                    }
                    else
                    {
                        // The ids of device links stored before the copy are kept so that those
                        // links can be marked as existing afterwards, and only links added by the
                        // DTO are inserted.
                        var oldValidPze = tp.ValidDevices.Select(db => db.Id).ToList();
                        dto.CopyMembers(tp, true, true);
                        tp.IsNew = false;
                        foreach (var db in tp.ValidDevices.Join(oldValidPze, db => db.Id, id => id, (db, id) => db))
                        {
                            db.IsNew = false;
                        }
                        // Clearing the transponder id on an existing record is how a caller
                        // deletes it through a save.
                        if (string.IsNullOrEmpty(tp.TransponderId))
                            trans.Mapper.Delete((PrilaVia.Data.IValueObject)tp);
                        else
                            trans.Mapper.Save((PrilaVia.Data.IValueObject)tp);
                    }
                }

                // The commit comes only after every DTO has been processed, so all changes are
                // written together.
                trans.Commit();
            }
        }

        /// <summary>
        /// Load single specified Transponder.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="transponderId"></param>
        /// <returns></returns>
        public ITransponder LoadTransponderData(
            ITellaLinConnection connection,
            Guid transponderId)
        {
            // An empty id is rejected before any database access.
            if (transponderId == Guid.Empty)
            {
                throw new ArgumentException("transponder id is empty", "transponderId");
            }
            TechLogService.LogMethodInvocation(GetType(), "LoadTransponderData", transponderId);

            using (var prov = new LinqProvider(connection))
            {
                // Goes through a list so the shared user enrichment can run; FirstOrDefault
                // returns null when no transponder has this id.
                var resultData = prov.Transponders.Level(2).Where(tr => tr.Id == transponderId).ToList();
                EnhanceWithUserData(connection, resultData);
                return resultData.FirstOrDefault();
            }
        }

        /// <summary>
        /// Sets the user id of the transponder-user by its logon name. 
        /// </summary>
        public void EnhanceTransponderWithUserId(
            ITellaLinConnection connection,
            List<ITransponder> result)
        {
            // Expects a non-null list whose entries all have a non-null User; an empty list
            // returns without opening a provider.
            if (!result.Any())
            {
                return;
            }

            // Distinct names keep the IN-style query to one entry per logon.
            var userLogons = result.Select(u => u.User.LogonName).Distinct().ToList();
            using (var prov = new LinqProvider(connection))
            {
                // ToDictionary throws if two stored users share a logon name.
                var users = prov.Users.Where(u => userLogons.Contains(u.LogonName))
                    .ToList()
                    .ToDictionary(u => u.LogonName, u => u);

                result.ForEach(t =>
                {
                    // Transponders whose logon name matches no user keep their current UserId.
                    if (users.TryGetValue(t.User.LogonName, out var user))
                    {
                        t.UserId = user.Id;
                    }
                });
            }
        }

        /// <summary>
        /// Adds the data of the transponder-user. 
        /// </summary>
        private void EnhanceWithUserData(
            ITellaLinConnection connection,
            List<Transponder> result)
        {
            if (!result.Any())
            {
                return;
            }

            // Collects each distinct user id once, so a single query covers all transponders.
            var userids = result.Select(u => u.UserId).Distinct().ToList();
            using (var prov = new LinqProvider(connection))
            {
                var users = prov.Users.Where(u => userids.Contains(u.Id))
                    .ToList()
                    .ToDictionary(u => u.Id, u => u);

                result.ForEach(t =>
                {
                    // Transponders whose user id matches no stored user keep their current User
                    // value.
                    if (users.TryGetValue(t.UserId, out var user))
                    {
                        t.User = user;
                    }
                });
            }
        }

        /// <summary>
        /// Deletes an Tranponder.
        /// </summary>
        public void DeleteTransponderData(
            ITellaLinConnection connection,
            IEnumerable<Guid> transponderIds)
        {
            // A null list becomes empty, so the transaction opens and commits with nothing
            // deleted.
            transponderIds = transponderIds ?? new List<Guid>();

            TechLogService.LogMethodInvocation(GetType(), "DeleteTransponderData", transponderIds);

            using (var trans = new Transaction(this, connection))
            {
                foreach (var id in transponderIds)
                {
                    // Deletes by type and id without loading the record first.
                    trans.Mapper.Delete(typeof(Transponder), id);
                }
                trans.Commit();
            }
        }
    }
}
