/*
 * Stores, finds and deletes infotexts in the Ralnevo database. Reads open a LinqProvider on the
 * caller's connection, and writes open a Transaction whose Mapper does the work before a final
 * Commit. SearchInfotexts narrows one lazy query step by step and runs it once at the end.
 * SaveInfotext decides between insert and update by first loading the stored row with the same Id.
 * CreateInfotext only builds an unsaved object that a caller can later pass to SaveInfotext.
 */
namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    #region References

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    using PrilaVia.Data;
    using PrilaVia.Data.Linq;
    using PrilaVia.Utils;
    using PrilaVia.Utils.Logging;

    using TellaLin.Common.DataAccess;
    using TellaLin.Dao;
    using TellaLin.Ralnevo.Enums;
    using TellaLin.Module.Infrastructure.DatabaseProvider;

    #endregion

    /// <summary>
    /// Store (and retrieve) the <see cref="Infotext"/>s from the ralnevo database.
    /// </summary>
    public class InfotextStorage : RalnevoDataAccessBase, IInfotextStorage
    {
        /// <summary>
        /// The log service goes to the base class, which exposes it as TechLogService for the call
        /// logging in every method.
        /// </summary>
        public InfotextStorage(ITechLogService logService)
            : base(logService)
        {
        }

        #region IInfotextStorage Members

        /// <summary>Search for infotexts based on the matching criteria.</summary>
        public IEnumerable<IInfotext> SearchInfotexts(ITellaLinConnection connection, IInfotext infotextSearch)
        {
            // A null search is replaced by a new Infotext so the property reads below cannot
            // dereference null; which filters then apply depends on that object's default values.
            infotextSearch = infotextSearch ?? new Infotext();

            this.TechLogService.LogMethodInvocation(this.GetType(), "SearchInfotexts", infotextSearch);

            using (var properties = new LinqProvider(connection))
            {
                // Each step below only wraps this query in another filter; nothing runs until
                // ToList at the end, which must happen inside this using block while the provider
                // is still open.
                var getMatchingInfotexts = properties.Infotexts;

                // InfoType.Undefined means no filter on the type.
                if (infotextSearch.InfoType != InfoType.Undefined)
                {
                    getMatchingInfotexts = getMatchingInfotexts.Where(info => info.InfoType == infotextSearch.InfoType);
                }

                if (!string.IsNullOrEmpty(infotextSearch.Text))
                {
                    // Matches case-insensitively after trimming both sides, so a search for " abc"
                    // finds a stored "xABCy ".
                    getMatchingInfotexts = getMatchingInfotexts.Where(info => info.Text.Trim().ToUpper().Contains(infotextSearch.Text.Trim().ToUpper()));
                }

                if (infotextSearch.ValidSince != null)
                {
                    // Keeps texts with no start date or one on or before the searched date;
                    // searching for the 10th keeps texts starting on the 1st or unset and drops
                    // those starting on the 15th.
                    getMatchingInfotexts = getMatchingInfotexts.Where(info => info.ValidSince == null || info.ValidSince <= infotextSearch.ValidSince);
                }

                if (infotextSearch.ValidUntil != null)
                {
                    // Mirror of the start-date rule: keeps texts with no end date or one on or
                    // after the searched end.
                    getMatchingInfotexts = getMatchingInfotexts.Where(info => info.ValidUntil == null || info.ValidUntil >= infotextSearch.ValidUntil);
                }

                // With Undefined and an empty or null Users list, no user filter is applied at
                // all.
                switch (infotextSearch.UserContext)
                {
                    case ValidFor.Undefined:
                        if (infotextSearch.Users != null && infotextSearch.Users.Any())
                        {
                            var userIds = infotextSearch.Users.Select(u => u.Id).ToList();
                            // Texts valid for all users are kept whether or not they have user
                            // links.
                            var withoutContext = getMatchingInfotexts.Where(info => info.UserContext == ValidFor.ValidForAll);

                            var withContext = (from info in getMatchingInfotexts
                                               join u in properties.InfotextUsers on info equals u.Parent
                                               where userIds.Contains(u.Client.Id)
                                               select info);

                            // Concat keeps every row from both queries, so a text is returned once
                            // for each link to a listed user, plus once more if it is also flagged
                            // valid for all.
                            getMatchingInfotexts = withoutContext.Concat(withContext);
                        }

                        break;

                    case ValidFor.ValidForAll:
                        // Any Users given in the search are ignored in this case.
                        getMatchingInfotexts = getMatchingInfotexts.Where(info => info.UserContext == ValidFor.ValidForAll);
                        break;

                    case ValidFor.ValidForSelected:
                        // This case expects Users to be set, since Select is called on it
                        // directly.
                        var selectedIds = infotextSearch.Users.Select(u => u.Id).ToList();
                        // The join checks only the link rows, not the stored UserContext flag of
                        // the text.
                        getMatchingInfotexts = from info in getMatchingInfotexts
                                               join u in properties.InfotextUsers on info equals u.Parent
                                               where selectedIds.Contains(u.Client.Id)
                                               select info;
                        break;
                }

                // Device filtering follows the same three cases as the user filtering above, using
                // ValidPzeMasters and the InfotextDevices link rows.
                switch (infotextSearch.DeviceContext)
                {
                    case ValidFor.Undefined:
                        if (infotextSearch.ValidPzeMasters != null && infotextSearch.ValidPzeMasters.Any())
                        {
                            var pzeIds = infotextSearch.ValidPzeMasters.Select(u => u.Id).ToList();
                            var withoutContext = getMatchingInfotexts.Where(info => info.DeviceContext == ValidFor.ValidForAll);

                            var withContext = (from info in getMatchingInfotexts
                                               join u in properties.InfotextDevices on info equals u.Parent
                                               where pzeIds.Contains(u.Client.Id)
                                               select info);

                            getMatchingInfotexts = withoutContext.Concat(withContext);
                        }

                        break;

                    case ValidFor.ValidForAll:
                        getMatchingInfotexts = getMatchingInfotexts.Where(info => info.DeviceContext == ValidFor.ValidForAll);
                        break;

                    case ValidFor.ValidForSelected:
                        var devices = infotextSearch.ValidPzeMasters.Select(u => u.Id).ToList();
                        getMatchingInfotexts = from info in getMatchingInfotexts
                                               join u in properties.InfotextDevices on info equals u.Parent
                                               where devices.Contains(u.Client.Id)
                                               select info;
                        break;
                }

                // ToList runs the composed query here, before the provider is disposed, so the
                // caller gets a materialised list.
                return getMatchingInfotexts.Level(2).ToList();
            }
        }

        /// <summary>Delete infotexts by Identifier.</summary>
        public void DeleteInfotexts(ITellaLinConnection connection, IEnumerable<Guid> infoTextIds)
        {
            // A null list becomes empty, so the transaction is still opened and committed with
            // nothing deleted.
            infoTextIds = infoTextIds ?? new List<Guid>();
            this.TechLogService.LogMethodInvocation(this.GetType(), "DeleteInfotexts", infoTextIds);

            // All deletes share one transaction, and Commit is reached only if every Delete call
            // returns without throwing.
            using (var tran = new Transaction(this, connection))
            {
                foreach (var id in infoTextIds)
                {
                    tran.Mapper.Delete(typeof(Infotext), id);
                }

                tran.Commit();
            }
        }

        /// <summary>Save the <paramref name="infotext"/>.</summary>
        /// <param name="connection">The Ralnevo connection.</param>
        /// <param name="infotext">The object to save.</param>
        public void SaveInfotext(ITellaLinConnection connection, IInfotext infotext)
        {
            if (infotext == null)
            {
                throw new ArgumentNullException("infotext");
            }

            this.TechLogService.LogMethodInvocation(this.GetType(), "SaveInfotext", infotext);

            using (var tran = new Transaction(this, connection))
            {
                // A null result means no stored row has this Id, which selects the insert path.
                var db = tran.Mapper.Load(typeof(Infotext), infotext.Id, 2) as Infotext;

                if (db == null)
                {
                    // The interface object is cloned into a concrete Infotext so the Mapper can
                    // save it, and IsNew marks it for insertion.
                    db = ObjectHelper.Clone<Infotext, IInfotext>(infotext);
                    db.IsNew = true;
                }
                else
                {
                    // The Ids of the stored users are captured before CopyMembers overwrites db
                    // with the caller's values.
                    var ids = db.Users.Select(u => u.Id).ToList();
                    ObjectHelper.CopyMembers<IInfotext>(infotext, db);
                    db.IsNew = false;

                    // Users that were already linked are marked not new, so only new links are
                    // treated as inserts. Example: stored A and B, caller sends B and C; B gets
                    // IsNew false, and C keeps whatever flag it had.
                    foreach (var user in db.Users.Join(ids, u => u.Id, id => id, (u, id) => u))
                    {
                        user.IsNew = false;
                    }
                }

                // Save and Commit run in the same transaction, so nothing is committed if Save
                // throws.
                tran.Mapper.Save(db, 1);
                tran.Commit();
            }
        }

        /// <summary>Create a new infotext not yet saved to the database.</summary>
        public IInfotext CreateInfotext(ITellaLinConnection connection, Guid? userId, Guid? deviceId)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), "CreateInfotext", userId);
            // By default a new text is of type Common and valid for all users and all devices.
            var infotext = new Infotext { UserContext = ValidFor.ValidForAll, DeviceContext = ValidFor.ValidForAll, InfoType = InfoType.Common };

            if (userId != null)
            {
                using (var properties = new LinqProvider(connection))
                {
                    // Each lookup opens its own provider; an unknown userId leaves the text valid
                    // for all users.
                    var user = properties.Users.FirstOrDefault(u => u.Id == userId);

                    if (user != null)
                    {
                        infotext.Users.Add(user);
                        // Finding the user narrows the text to just that user.
                        infotext.UserContext = ValidFor.ValidForSelected;
                    }
                }
            }

            if (deviceId != null)
            {
                using (var properties = new LinqProvider(connection))
                {
                    var device = properties.Devices.FirstOrDefault(u => u.Id == deviceId);

                    if (device != null)
                    {
                        // Likewise, an unknown deviceId leaves DeviceContext as ValidForAll.
                        infotext.ValidDevices.Add(device);
                        infotext.DeviceContext = ValidFor.ValidForSelected;
                    }
                }
            }

            return infotext;
        }

        /// <summary>Loads an infotext by identifier.</summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="infoTextId">The info text identifier.</param>
        /// <returns>The structure of type <see cref="IInfotext"/> representing a text. Null if not found.</returns>
        public IInfotext LoadInfotext(ITellaLinConnection connection, Guid infoTextId)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), "LoadInfotext", infoTextId);

            using (var properties = new LinqProvider(connection))
            {
                // The first text with this Id is returned, or null if there is none, and it is
                // read while the provider is still open.
                var infotext = properties.Infotexts.FirstOrDefault(i => i.Id == infoTextId);
                return infotext;
            }
        }

        #endregion
    }
}
