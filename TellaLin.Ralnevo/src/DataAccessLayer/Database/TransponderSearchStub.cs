/*
 * Carries transponder search criteria: paging from PagingContextStub plus a user name and the
 * ITransponder fields. Here User and UserId are independent properties, so setting one does not
 * fill in the other.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;
using TellaLin.Ralnevo.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public class TransponderSearchStub : PagingContextStub, ITransponderSearch
    {
        #region Implementation of ITransponderSearch

        public string UserName { get; set; }

        #endregion

        #region Implementation of ITransponder

        public string TransponderId { get; set; }

        public ICoreUser User { get; set; }

        public Guid UserId { get; set; }

        public ValidFor Context { get; set; }

        public List<IDevice> ValidPzeMasters { get; set; }

        #endregion

    }
}
