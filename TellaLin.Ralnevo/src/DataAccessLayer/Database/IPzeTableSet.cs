/*
 * One time-recording record from a device. It holds the usage, the transponder id, the logged
 * time, the serial number and the raw temperature and barcode text. It also has fields for the
 * resolved user, project, task and customer, each as a Guid id next to its name. The time tracking
 * evaluation methods and the archive storage both take this same shape. IArchiveTableSet extends
 * it with processing data.
 */
#region Using Directives

using System;
using TellaLin.Dao.Core;
using TellaLin.Ralnevo.Enums;

#endregion

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public interface IPzeTableSet : IEntity
    {
        TimeEntryUsage Usage
        {
            get;
            set;
        }

        string TransponderId
        {
            get;
            set;
        }

        DateTime LoggedTime
        {
            get;
            set;
        }

        Guid UserId
        {
            get;
            set;
        }

        string LogonName
        {
            get;
            set;
        }

        string SaveAsName
        {
            get;
            set;
        }

        Guid ProjectId
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike IRalnevoSettings.DefaultTaskId, this is a non-nullable Guid, so a record always
        /// carries some task id value.
        /// </summary>
        Guid TaskId
        {
            get;
            set;
        }

        string ProjectName
        {
            get;
            set;
        }

        string TaskName
        {
            get;
            set;
        }

        /// <summary>
        /// A plain int with no enum type, unlike Usage.
        /// </summary>
        int State
        {
            get;
            set;
        }

        string EntranceReader
        {
            get;
            set;
        }

        string SerialNr
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as text, as received, and not as a number.
        /// </summary>
        string Temperature
        {
            get;
            set;
        }

        /// <summary>
        /// Raw barcode text, kept apart from ProjectId and TaskId. EvaluateProjectAndTask takes a
        /// raw set and returns a set.
        /// </summary>
        string ProjectBarcode
        {
            get;
            set;
        }

        string TaskBarcode
        {
            get;
            set;
        }

        Guid CustomerId
        {
            get;
            set;
        }

        string CustomerName
        {
            get;
            set;
        }

        string CustomerBarcode
        {
            get;
            set;
        }

        bool ProjectBarcodeNotFound
        {
            get;
            set;
        }
    }
}
