/*
 * The filter for searching archived sets. It inherits every archive field and adds paging, a
 * from/to date window, a free-text value and a faulty-entry switch.
 */
#region Using Directives

using System;
using TellaLin.Dao.Core;

#endregion

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public interface IArchiveTableSetSearch : IArchiveTableSet, IPagingContext, ISearchCriteria, IAuditEntity
    {
        DateTime? SearchFromDate
        {
            get;
            set;
        }

        DateTime? SearchToDate
        {
            get;
            set;
        }

        string SearchValue
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a search can leave the faulty-entry filter unset instead of choosing true
        /// or false.
        /// </summary>
        bool? ShowFaultyEntries
        {
            get;
            set;
        }
    }
}
