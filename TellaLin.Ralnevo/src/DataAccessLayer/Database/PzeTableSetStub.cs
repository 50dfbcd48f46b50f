/*
 * Holds a time-entry table set purely in memory, implementing IPzeTableSet with plain
 * auto-properties and none of the column mapping attributes used by PzeTableSet.
 */
using System;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.Users;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public class PzeTableSetStub : EntityStub, IPzeTableSet
    {
        public TimeEntryUsage Usage { get; set; }

        public string TransponderId { get; set; }

        public DateTime LoggedTime { get; set; }

        /// <summary>
        /// Guid.Empty until set; UpdateUserData looks the user up by this id.
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// Set together with SaveAsName by UpdateUserData, from the matching user record or from
        /// "unknown".
        /// </summary>
        public string LogonName { get; set; }

        public string SaveAsName { get; set; }

        public Guid ProjectId { get; set; }

        public string ProjectBarcode { get; set; }

        public Guid TaskId { get; set; }

        public string TaskBarcode { get; set; }

        public string ProjectName { get; set; }

        public string TaskName { get; set; }

        public int State { get; set; }

        public string EntranceReader { get; set; }

        public string SerialNr { get; set; }

        public string Temperature { get; set; }

        public Guid CustomerId { get; set; }

        public string CustomerName { get; set; }

        public string CustomerBarcode { get; set; }

        public bool ProjectBarcodeNotFound { get; set; }

    }
}
