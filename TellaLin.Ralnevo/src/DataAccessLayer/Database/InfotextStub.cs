/*
 * Holds an in-memory info text with its type, text, a validity window, and separate user and
 * device scopes.
 */
using System;
using System.Collections.Generic;
using TellaLin.Ralnevo.Enums;
using TellaLin.Dao.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public class InfotextStub : EntityStub, IInfotext
    {
        public InfoType InfoType { get; set; }

        public string Text { get; set; }

        public ValidFor UserContext { get; set; }

        public List<ICoreUser> Users { get; set; }

        public DateTime? ValidSince { get; set; }

        public DateTime? ValidUntil { get; set; }

        public ValidFor DeviceContext { get; set; }

        public List<IDevice> ValidPzeMasters { get; set; }

        /// <summary>
        /// Creates both lists empty, so callers can add users or devices without a null check.
        /// </summary>
        public InfotextStub()
        {
            Users = new List<ICoreUser>();
            ValidPzeMasters = new List<IDevice>();
        }
    }
}
