/*
 * Defines the DF_ARCHIVE row, which adds a creation time, a processing time, error text and a
 * result to the columns inherited from PzeTableSet. It also defines a search object that repeats
 * those fields and adds paging, a date range, a free-text value and a filter for faulty entries.
 */
using PrilaVia.Data;
using PrilaVia.Utils;
using System;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Core;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    [Table("DF_ARCHIVE")]
    public class ArchiveTableSet : PzeTableSet, IArchiveTableSet
    {
        /// <summary>
        /// Sets Created from TimeHelper.Now() in the constructor, so a new row carries its creation
        /// time without the caller setting it; each instance built by CreateNewObject gets a fresh
        /// stamp too.
        /// </summary>
        public ArchiveTableSet()
        {
            Created = TimeHelper.Now();
        }

        [PropertyName("CREATED")]
        public DateTime Created { get; set; }

        /// <summary>
        /// Nullable, so a row can exist without any processing time.
        /// </summary>
        [PropertyName("PROCESSED")]
        public DateTime? Processed { get; set; }

        /// <summary>
        /// Declared with length 255, but the property does not cut longer text itself, unlike
        /// DeviceLog.Error.
        /// </summary>
        [PropertyName("ERROR")]
        [PropertyLength(255)]
        public string Error { get; set; }

        [PropertyName("RESULT")]
        public LoggingResult Result { get; set; }

        public override IValueObject CreateNewObject()
        {
            return new ArchiveTableSet();
        }
    }

    /// <summary>
    /// Repeats every archived field on top of the paging context and adds search-only criteria: a
    /// from/to date range, a free-text value and a nullable faulty-entries flag.
    /// </summary>
    public class ArchiveTableSetSearchStub : PagingContextStub, IArchiveTableSetSearch
    {
        public TimeEntryUsage Usage { get; set; }

        public string TransponderId { get; set; }

        public DateTime LoggedTime { get; set; }

        public Guid UserId { get; set; }

        public string LogonName { get; set; }

        public string SaveAsName { get; set; }

        public Guid ProjectId { get; set; }

        public Guid TaskId { get; set; }

        public string ProjectName { get; set; }

        public string TaskName { get; set; }

        public int State { get; set; }

        public string EntranceReader { get; set; }

        public string SerialNr { get; set; }

        public string Temperature { get; set; }

        public string ProjectBarcode { get; set; }

        public string TaskBarcode { get; set; }

        public Guid CustomerId { get; set; }

        public string CustomerName { get; set; }

        public string CustomerBarcode { get; set; }

        public bool ProjectBarcodeNotFound { get; set; }

        public DateTime Created { get; set; }

        public DateTime? Processed { get; set; }

        public string Error { get; set; }

        public LoggingResult Result { get; set; }

        public DateTime? SearchFromDate { get; set; }

        public DateTime? SearchToDate { get; set; }

        public string SearchValue { get; set; }

        /// <summary>
        /// Nullable, so a search can leave this filter unset instead of having to pick true or
        /// false.
        /// </summary>
        public bool? ShowFaultyEntries { get; set; }
    }
}
