using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    /// Mapped base for badge scans. Properties marked Ignore are not stored and come back empty
    /// after a database round trip.
    /// </summary>
    public abstract class PzeTableSet : Entity, IPzeTableSet
    {
        // P700 is a legal device serial number for lagcy devices. New actual devices
        // are using different patterns. So we need to relax this to a simple
        // alphanumeric string limited to 32 chars. Since 32 chars is already in
        // use for device.serialnum and device_log.serialnum, we will keep that
        // length for PZE serial# as well.

        [PropertyName("USAGE")]
        public TimeEntryUsage Usage { get; set; }

        [PropertyName("TRANSPONDER_ID"), Required]
        public string TransponderId { get; set; }

        [PropertyName("LOGGED_TIME"), Required]
        public DateTime LoggedTime { get; set; }

        [PropertyName("USER_ID"), Required]
        [ForeignKey(typeof(User), "Id")]
        public virtual Guid UserId { get; set; }

        /// <summary>
        /// The display name is stored in the USER_NAME column.
        /// </summary>
        [PropertyName("USER_NAME"), Required]
        public string SaveAsName { get; set; }

        [PropertyName("PROJECT_ID")]
        [ForeignKey("TP_PROJECTS", "Id")]
        public Guid ProjectId { get; set; }

        [PropertyName("TASK_ID")]
        [ForeignKey("TP_TASKS", "Id")]
        public Guid TaskId { get; set; }

        [PropertyName("PROJECT")]
        [PropertyLength(255)]
        public string ProjectName { get; set; }

        [PropertyName("TASK")]
        [PropertyLength(255)]
        public string TaskName { get; set; }

        [Ignore]
        public int State { get; set; }

        [Ignore]
        public string EntranceReader { get; set; }

        [PropertyName("SERIAL")]
        [PropertyLength(32)]
        public string SerialNr { get; set; }

        [PropertyName("TEMPERATURE")]
        [PropertyLength(10)]
        public string Temperature { get; set; }

        [PropertyName("CUSTOMER_ID")]
        [ForeignKey("TP_CUSTOMERS", "Id")]
        public Guid CustomerId { get; set; }

        /// <summary>
        /// Unlike ProjectName and TaskName, this column has no explicit length.
        /// </summary>
        [PropertyName("CUSTOMER")]
        public string CustomerName { get; set; }

        [Ignore]
        public string LogonName { get; set; }

        [PropertyName("PROJECT_BARCODE")]
        [PropertyLength(32)]
        public string ProjectBarcode { get; set; }

        [PropertyName("TASK_BARCODE")]
        [PropertyLength(32)]
        public string TaskBarcode { get; set; }

        [PropertyName("CUSTOMER_BARCODE")]
        [PropertyLength(32)]
        public string CustomerBarcode { get; set; }

        [Ignore]
        public bool ProjectBarcodeNotFound { get; set; }
    }
}
