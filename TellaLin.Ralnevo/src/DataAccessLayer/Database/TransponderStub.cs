/*
 * Plain in-memory ITransponder with no mapping. Unlike Transponder, User and UserId are set
 * independently, and ValidPzeMasters stays null until assigned.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;
using TellaLin.Ralnevo.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public class TransponderStub : EntityStub, ITransponder
    {
        #region Implementation of ITransponder

        public string TransponderId { get; set; }

        public ICoreUser User { get; set; }

        public Guid UserId { get; set; }

        public ValidFor Context { get; set; }

        public List<IDevice> ValidPzeMasters { get; set; }

        #endregion
    }
}
